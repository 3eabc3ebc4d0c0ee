/*
 * Split positions where Below and Above alias Inside and Outside, sharing the values -1 and 1.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum SplitPosition
    {
        Inside = -1,
        On = 0,
        Outside = 1,
        Below = -1,
        Above = 1,
        Unknown = 2
    }
}
