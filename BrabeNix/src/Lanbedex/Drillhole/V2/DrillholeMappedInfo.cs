/*
 * Holds the in-memory map of drillholes, datasheets and attributes. Each list and dictionary
 * starts as null, and datasheet_next starts at the invalid id UInt64.MaxValue.
 */
using Google.Protobuf.WellKnownTypes;
using System.Collections.Generic;
using Lanbedex.Drillhole.V2;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public partial class DrillholeMappedInfo
        {
            /// <summary>
            /// DrillholeXmlFile.Close enumerates drillholes and attribute_list, so both must be
            /// assigned before that call.
            /// </summary>
            public List<DrillholeDrillhole> drillholes = null;

            public List<DrillholeDataSheet> datasheet_list = null;

            /// <summary>
            /// Datasheet_Collection
            /// </summary>
            public Dictionary<ulong, DataSheetCollection> datasheet_collection = null;

            /// <summary>
            /// Next datasheet to commit
            /// </summary>
            public ulong datasheet_next = DrillholeConstants.DRILLHOLE_INVALID_ID;

            public Dictionary<ulong, Attribute> attribute_list = null;

            public DrillholeMappedInfo()
            {
            }
        }
    }
}
