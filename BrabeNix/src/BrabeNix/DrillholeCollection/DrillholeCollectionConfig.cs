/*
 * Settable configuration that names, for a drillhole collection, the source columns for holes,
 * depth and depth intervals, collar easting, northing and elevation, azimuth, inclination and end
 * depth.
 */
using System.Collections.Generic;

namespace BrabeNix.DrillholeCollection
{
    public class DrillholeCollectionConfig : IDrillholeCollectionConfig
    {
        public HoleColumnsSource HoleColumnsSource { get; set; }
        public IEnumerable<string> HoleColumns { get; set; }
        public string DepthColumn { get; set; }
        public string DepthFromColumn { get; set; }
        public string DepthToColumn { get; set; }
        public string AzimuthColumn { get; set; }
        public string EastingColumn { get; set; }
        public string ElevationColumn { get; set; }
        public string EndDepthColumn { get; set; }
        public string InclinationColumn { get; set; }
        public string NorthingColumn { get; set; }
    }
}
