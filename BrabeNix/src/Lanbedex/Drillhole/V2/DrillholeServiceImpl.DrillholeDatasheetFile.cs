/*
 * Loads the datasheet collection of a collection folder from its datasheet.json file using
 * Json.NET.
 */
using Newtonsoft.Json;
using System.IO;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Google.Protobuf;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public partial class DrillholeFile
        {
            public class DrillholeDatasheetFile
            {
                public bool Load(string path_, ref DataSheetCollection datasheet_collection)
                {
                    // A folder /p/c becomes /p/c/datasheet.json on Unix, because the replace turns
                    // the stored backslash into the platform separator.
                    path_ = (path_ + DrillholeUtils.JSON_DATASHEET_PATH).Replace('\\', Path.DirectorySeparatorChar);
                    if (File.Exists(path_))
                    {
                        //read the json file data
                        var input = File.ReadAllText(path_);

                        datasheet_collection = JsonConvert.DeserializeObject<DataSheetCollection>(input);
                        return true;
                    }

                    // When the file is absent, the ref argument keeps the value the caller passed
                    // in.
                    return false;
                }
            }
        }
    }
}
