/*
 * Three-state option where Default (zero) is neither True nor False.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum TreatConvexAsBoundary
    {
        Default = 0,
        True = 1,
        False = 2
    }
}
