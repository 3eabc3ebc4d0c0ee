using Lanbedex.Drillhole.V2;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// ASCII DHF File Format
        /// </summary>
        public partial class DrillholeFile
        {
            /// <summary>
            /// ascii file loader implementation
            /// </summary>
            public class ASCII_File_Operations
            {
            }
        }
    }
}
