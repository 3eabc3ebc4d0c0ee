using System;
using System.Globalization;
using System.Text;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Writes the values of an ascii drillhole line, separated by the ascii argument separator
        /// </summary>
        public class DrillholeStringWriter
        {
            private readonly StringBuilder line_ = new StringBuilder();

            private ulong last_id_ = 0;

            public void Append_Value(string value_)
            {
                if (line_.Length > 0)
                {
                    line_.Append(DrillholeUtils.ASCII_SEPERATOR_KEY_ARGUMENT);
                }
                line_.Append(value_);
            }

            public void Append_Value(double value_)
            {
                Append_Value(value_.ToString(CultureInfo.InvariantCulture));
            }

            /// <summary>
            /// Appends a depth and the elevation at that depth below the given elevation
            /// </summary>
            public void Append_Value(double depth_, double elevation_)
            {
                Append_Value(depth_);
                Append_Value(elevation_ - depth_);
            }

            public void Append_Value(DateTime value_)
            {
                Append_Value(value_.ToString(DrillholeConstants.DATETIME_FORMAT, CultureInfo.InvariantCulture));
            }

            public ulong Next_Unique_ID()
            {
                return ++last_id_;
            }

            public override string ToString()
            {
                return line_.ToString();
            }
        }
    }
}
