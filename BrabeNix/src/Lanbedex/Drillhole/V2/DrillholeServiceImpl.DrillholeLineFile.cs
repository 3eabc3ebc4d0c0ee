/*
 * Gives the drillhole file group a line file loader that works from lines.json.
 */
using Newtonsoft.Json;
using Google.Protobuf.WellKnownTypes;
using Lanbedex.Drillhole.V2;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public partial class DrillholeFile
        {
            public class DrillholeLineFile
            {
                public bool Load( string path_, ref AttributeCollection drillhole_collection_)
                {
                    string collection_file = path_ + DrillholeUtils.JSON_LINE_PATH;

                    // The ref argument is left unchanged and the method reports false.
                    return false;
                }
            }
        }
    }
}
