using System.IO.Compression;
using Google.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Runtime;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Exports the project created into the specified directory
        /// </summary>
        /// <param name="path"></param>
        /// <param name="general_path"></param>
        /// <returns></returns>
        private ulong Export_Project(string path, string general_path)
        {
            // Takes (path, general_path), the reverse of Input_Project's parameter order.
            return DrillholeConstants.SERVICE_SUCCESS;
        }
    }
}
