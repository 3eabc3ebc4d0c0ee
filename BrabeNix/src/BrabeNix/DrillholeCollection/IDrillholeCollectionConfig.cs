/*
 * Column names a drillhole collection uses for depth, survey and collar fields, plus the list of
 * hole columns and where that list comes from.
 */
using System.Collections.Generic;

namespace BrabeNix.DrillholeCollection
{
    public interface IDrillholeCollectionConfig
    {
        HoleColumnsSource HoleColumnsSource { get; }
        IEnumerable<string> HoleColumns { get; }
        string DepthColumn { get; }
        string DepthFromColumn { get; }
        string DepthToColumn { get; }
        string AzimuthColumn { get; }
        string EastingColumn { get; }
        string ElevationColumn { get; }
        string EndDepthColumn { get; }
        string InclinationColumn { get; }
        string NorthingColumn { get; }
    }
}
