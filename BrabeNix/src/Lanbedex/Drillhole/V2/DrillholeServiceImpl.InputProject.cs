using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Runtime;
using BrabeNix.Common;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Reads the attribute into the collection
        /// </summary>
        /// <param name="general_path"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private ulong Input_Project(string general_path, string path)
        {
            // Takes (general_path, path), the reverse of Export_Project's parameter order.
            return DrillholeConstants.SERVICE_SUCCESS;
        }
    }
}
