using Grpc.Core;
using Newtonsoft.Json;
using Lanbedex.Drillhole.V2;
using Google.Protobuf.WellKnownTypes;
using System;
using System.IO;
using Google.Protobuf;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {

        /// <summary>
        /// Various read/write implementations
        /// </summary>
        public partial class DrillholeFile
        {
            /// <summary>
            /// Dump class
            /// </summary>
            public static class DrillholeDump
            {
                /// <summary>
                /// Function that takes an Attribute and saves it down to a json file. 
                /// </summary>
                /// <param name="attribute_">Attribute to save</param>
                /// <param name="file_path">Path it needs to be saved to</param>
                static public void Dump_Attributes_Json(AttributeCollection attribute_, string file_path)
                {
                    // convert to json
                    var data = JsonConvert.SerializeObject(attribute_.Attributelist);

                    // write the specified path
                    File.WriteAllText(file_path, data);
                }

                static public void Dump_Datasheet_Json(DataSheetCollection datasheet_, string file_path)
                {
                }
            }
        }
    }
}
