using Grpc.Core;
using Google.Protobuf.WellKnownTypes;
using Lanbedex.Drillhole.V2;

namespace Server
{
    /// <summary>
    /// This is the DrillHole service using Grpc.
    /// </summary>
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
    }
}
