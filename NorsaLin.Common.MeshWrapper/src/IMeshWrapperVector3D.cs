/*
 * Read-only X, Y and Z double components of a 3D vector, the same shape as IMeshWrapperPoint3D.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal interface IMeshWrapperVector3D
    {
        double X { get; }

        double Y { get; }

        double Z { get; }
    }
}
