/*
 * Five solid classes, with NoClassification as the default zero value.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum SolidClassification
    {
        NoClassification = 0,
        InsideSolid = 1,
        OutsideSolid = 2,
        OnSolid = 3,
        IntersectSolid = 4
    }
}
