/*
 * Groups one drillhole's common header, optional datasheet list, collection and data list. Header_
 * is null unless the three-argument constructor supplies it, and Data_ starts as an empty list in
 * every constructor.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeDrillhole
        {
            public DrillholeCommon Common_;
            public List<DrillholeDataSheet> Header_ = null;
            public DrillholeCollection Collection_;
            public List<DrillholeData> Data_ = new List<DrillholeData>();

            public DrillholeDrillhole(DrillholeCommon common_, DrillholeCollection collection_)
            {
                Common_ = common_;
                Collection_ = collection_;
                Header_ = null;
            }

            public DrillholeDrillhole(DrillholeCommon common_, List<DrillholeDataSheet> header_, DrillholeCollection collection_)
            {
                Common_ = common_;
                Collection_ = collection_;
                Header_ = header_;
            }

            /// <summary>
            /// Only Common_ is parsed from the element; Collection_ stays null and Header_ keeps
            /// its null initializer.
            /// </summary>
            public DrillholeDrillhole(XElement node_)
            {
                // Drillhole member
                Common_ = new DrillholeCommon(node_);
            }
        }
    }
}
