/*
 * Declares DrillholeLine, a class nested in the drillhole service that has no members.
 */
using Newtonsoft.Json;
using Lanbedex.Drillhole.V2;
using Google.Protobuf.WellKnownTypes;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeLine
        {
        }
    }
}
