/*
 * Two separation modes, with ByShell as the default zero value.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum SeparateMethod
    {
        ByShell = 0,
        ByVolume = 1
    }
}
