/*
 * Integer codes for fourteen mesh boolean operation kinds, numbered 0 to 13 without gaps.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum BooleanOperation
    {
        /// <summary>
        /// Explicit numbers keep each value fixed even if members are reordered.
        /// </summary>
        Union = 0,
        Intersection = 1,
        FirstCutByAll = 2,
        TrimFirst = 3,
        TrimRest = 4,
        Merge = 5,
        Pudding = 6,
        XOR = 7,
        KeepSolidBelow = 8,
        KeepSolidAbove = 9,
        MergeSurfaceAbove = 10,
        MergeSurfaceBelow = 11,
        Reserving = 12,
        KeepSolidBelowAndAbove = 13
    }
}
