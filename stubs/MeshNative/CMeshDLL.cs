// Stand-in for the native mesh kernel's CMeshDLL class, which is not to be had: its nested structs
// at the sizes the wrapper allocates, with the fields the wrapper reads or writes at the offsets it
// uses (a point count as the first int, a flag as the first byte) and the fields this stand-in's
// kernel (NativeMethods) keeps.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal static unsafe class CMeshDLL
{
    [StructLayout(LayoutKind.Explicit, Size = 240)]
    [NativeCppClass]
    internal struct tBooleanOptions
    {
        [FieldOffset(0)] public bool InvertResult;
    }

    /// <summary>The wrapper views a split as a mesh, so the mesh comes first.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 192)]
    [NativeCppClass]
    internal struct tBooleanSplit
    {
        [FieldOffset(0)] public tMeshTri Mesh;
    }

    [StructLayout(LayoutKind.Explicit, Size = 48)]
    [NativeCppClass]
    internal struct tBooleanSplitsOut
    {
        [FieldOffset(0)] public int Count;
        [FieldOffset(8)] public tBooleanSplit* Splits;
    }

    [StructLayout(LayoutKind.Explicit, Size = 112)]
    [NativeCppClass]
    internal struct tCloseOptions
    {
        [FieldOffset(0)] public bool RemoveTJunctions;
    }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    [NativeCppClass]
    internal struct tContourOptions
    {
        [FieldOffset(0)] public int Filter;
    }

    [StructLayout(LayoutKind.Explicit, Size = 88)]
    [NativeCppClass]
    internal struct tDecimationOptions
    {
        [FieldOffset(0)] public double PlaneTolerance;
    }

    /// <summary>The projection matrix is owned by the wrapper, which clears this field itself.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 136)]
    [NativeCppClass]
    internal struct tDelaunayOptions
    {
        [FieldOffset(0)] public std.DoubleVector* ProjectionMatrix;
    }

    [StructLayout(LayoutKind.Explicit, Size = 56)]
    [NativeCppClass]
    internal struct tGeneralRegisterOptions
    {
        [FieldOffset(0)] public bool CullFacets;
    }

    [StructLayout(LayoutKind.Explicit, Size = 64)]
    [NativeCppClass]
    internal struct tGeneralRelimitOptions
    {
        [FieldOffset(0)] public bool CullFacets;
    }

    /// <summary>The wrapper names only the first field; the others hold what its constructor passes, in order.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    [NativeCppClass]
    internal struct tMeshOptions
    {
        [FieldOffset(0)] public eConnectionPreference ConnectionPreference;
        [FieldOffset(4)] public bool Flag;
        [FieldOffset(8)] public ulong Value1;
        [FieldOffset(16)] public int Count1;
        [FieldOffset(20)] public int Count2;
        [FieldOffset(24)] public ulong Value2;

        internal enum eConnectionPreference
        {
            eMESH_PREFER_CONSISTENT_SIMPLIFY = 0
        }
    }

    /// <summary>
    /// One or more polylines in one block: a point whose break flag is set starts a new polyline;
    /// a polyline whose last point repeats its first is closed.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 72)]
    [NativeCppClass]
    internal struct tMeshPolyline
    {
        [FieldOffset(0)] public int PointCount;
        [FieldOffset(8)] public double* X;
        [FieldOffset(16)] public double* Y;
        [FieldOffset(24)] public double* Z;
        [FieldOffset(32)] public byte* IsBreak;
    }

    /// <summary>Triangles hold three point indices each.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 152)]
    [NativeCppClass]
    internal struct tMeshTri
    {
        [FieldOffset(0)] public int PointCount;
        [FieldOffset(4)] public int TriangleCount;
        [FieldOffset(8)] public double* X;
        [FieldOffset(16)] public double* Y;
        [FieldOffset(24)] public double* Z;
        [FieldOffset(32)] public int* Triangles;

        [StructLayout(LayoutKind.Explicit, Size = 4)]
        [NativeCppClass]
        internal struct tConversionOptions
        {
            [FieldOffset(0)] public bool RemoveBothDuplicateFacets;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    [NativeCppClass]
    internal struct tPerformSolidClassificationOptions
    {
        [FieldOffset(0)] public bool ReservedForFutureUse;
    }

    /// <summary>The wrapper names only the end-plate flag; the others hold what its constructor passes, in order.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [NativeCppClass]
    internal struct tReconstructOptions
    {
        [FieldOffset(0)] public bool EndPlate;
        [FieldOffset(1)] public bool Flag1;
        [FieldOffset(8)] public double Tolerance;
        [FieldOffset(16)] public bool Flag2;
        [FieldOffset(17)] public bool Flag3;
        [FieldOffset(18)] public bool Flag4;
        [FieldOffset(19)] public bool Flag5;
        [FieldOffset(20)] public bool Flag6;
        [FieldOffset(21)] public bool Flag7;
    }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    [NativeCppClass]
    internal struct tSeparateOptions
    {
        [FieldOffset(0)] public int Method;
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    [NativeCppClass]
    internal struct tSilhouetteOptions
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 16)]
    [NativeCppClass]
    internal struct tTriMeshVector
    {
        [FieldOffset(0)] public tMeshTri** Meshes;
        [FieldOffset(8)] public int Count;
    }
}
