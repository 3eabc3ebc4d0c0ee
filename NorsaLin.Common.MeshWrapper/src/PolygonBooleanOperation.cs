/*
 * Integer codes for eight polygon boolean operation kinds, numbered 0 to 7.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum PolygonBooleanOperation
    {
        Union = 0,
        Intersection = 1,
        Difference = 2,
        Cut = 3,
        UnionExcludeFirst = 4,
        AllClosedRegions = 5,
        ImprintFirst = 6,
        ConvexHull = 7
    }
}
