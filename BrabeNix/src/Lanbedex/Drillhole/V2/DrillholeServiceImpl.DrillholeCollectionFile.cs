using Newtonsoft.Json;
using Google.Protobuf.WellKnownTypes;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public partial class DrillholeFile
        {
            public partial class DrillholeCollectionFile
            {
            }
        }
    }
}
