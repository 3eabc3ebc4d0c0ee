/*
 * Supplies a fixed set of column names for the hole id, depth, depth-interval and collar fields.
 * The single hole column "HOLE" matches the fallback used when a structure defines no hole id
 * components, so default tables and that fallback agree on the name.
 */
using System.Collections.Generic;

namespace BrabeNix.DrillholeCollection
{
    public class DefaultDrillholeCollectionConfig : IDrillholeCollectionConfig
    {
        public HoleColumnsSource HoleColumnsSource => HoleColumnsSource.Config;
        public IEnumerable<string> HoleColumns => new[] { "HOLE" };
        public string DepthColumn => "DEPTH";
        public string DepthFromColumn => "DEPTH_FROM";
        public string DepthToColumn => "DEPTH_TO";
        // Collar columns
        public string AzimuthColumn => "DIRECTION";
        public string EastingColumn => "EASTING";
        public string ElevationColumn => "ELEVATION";
        public string EndDepthColumn => "END_DEPTH";
        public string InclinationColumn => "INCLINATION";
        public string NorthingColumn => "NORTHING";
    }
}
