/*
 * Read-only X, Y and Z coordinates of a single 3D point, as doubles.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal interface IMeshWrapperPoint3D
    {
        double X { get; }

        double Y { get; }

        double Z { get; }
    }
}
