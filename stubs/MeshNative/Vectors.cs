// Stand-in for the native kernel's vector types (std::vector layout: first, last and end of
// storage, 24 bytes), grown by NativeMethods.PushBack and freed by the Destroy*Vector functions;
// and for the kernel's contour filter values.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal unsafe struct DoubleVector
    {
        public double* First;
        public double* Last;
        public double* End;
    }

    /// <summary>Three point indices per triangle, one after another.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal unsafe struct TrianglePointVector
    {
        public int* First;
        public int* Last;
        public int* End;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct DxVectorWrapper
{
    public std.DoubleVector Vector;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal unsafe struct DxUnsignedCharWrapper
{
    public byte* First;
    public byte* Last;
    public byte* End;
}

namespace NorsaLin.Common.MeshWrapper
{
    /// <summary>The kernel's filter values are not known to the wrapper's callers; 0 is the default its options start with.</summary>
    internal enum ContourFilter
    {
    }
}
