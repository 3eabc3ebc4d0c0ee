/*
 * Three connection choices, with Automatic as zero and x86 and x64 as 1 and 2.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum ConnectionPreference
    {
        Automatic = 0,
        x86 = 1,
        x64 = 2
    }
}
