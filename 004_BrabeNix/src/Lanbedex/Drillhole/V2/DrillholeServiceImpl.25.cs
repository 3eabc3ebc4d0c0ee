using Lanbedex.Drillhole.V2;
using Newtonsoft.Json;
using Google.Protobuf.WellKnownTypes;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
    }
}
