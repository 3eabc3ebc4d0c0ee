/*
 * Describes a block model's frame as three basis vectors, three rotation angles and an origin.
 */
using Lanbedex.Importers.Common.Geometry;

namespace Lanbedex.Importers.Surpac.BlockModel.Rotation;

internal interface ISurpacBlockModelRotationProvider
{
    Vertex3D BasisVectorX { get; }

    Vertex3D BasisVectorY { get; }

    Vertex3D BasisVectorZ { get; }

    double RotationX { get; }

    double RotationY { get; }

    double RotationZ { get; }

    Vertex3D Origin { get; }

    /// <summary>
    /// Changes the caller's point in place, because it is passed by ref.
    /// </summary>
    void ApplyTransformation(ref Vertex3D centroid);
}
