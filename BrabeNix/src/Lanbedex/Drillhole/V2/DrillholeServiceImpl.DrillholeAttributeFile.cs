using Newtonsoft.Json;
using System.IO;
using Google.Protobuf.WellKnownTypes;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public partial class DrillholeFile
        {
            /// <summary>
            /// Implement both commited and uncommitted versions so we look both at the master and the 
            /// uncommited attribute file version.
            /// </summary>
            public class DrillholeAttributeFile
            {
                public bool Load(string path_, ref AttributeCollection attribute_collection)
                {
                    path_ = (path_ + DrillholeUtils.JSON_ATTRIBUTE_PATH).Replace('\\', Path.DirectorySeparatorChar);
                    if (File.Exists(path_))
                    {
                        //read the json file data
                        var input = File.ReadAllText(path_);

                        attribute_collection = JsonConvert.DeserializeObject<AttributeCollection>(input);
                        return true;
                    }

                    return false;
                }
            }
        }
    }
}
