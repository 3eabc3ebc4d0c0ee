/*
 * Rotation provider built from three basis vectors and an origin. The setters normalise each basis
 * vector, angles in degrees are derived from chosen components on request, and ApplyTransformation
 * projects a point's offset from the origin onto the basis.
 */
using Lanbedex.Importers.Common.Geometry;

using System;

namespace Lanbedex.Importers.Surpac.BlockModel.Rotation
{
    internal class StandardRotationProvider : ISurpacBlockModelRotationProvider
    {
        private Vertex3D _basisVectorX;
        private Vertex3D _basisVectorY;
        private Vertex3D _basisVectorZ;

        /// <summary>
        /// Normalising on set means the Dot products in ApplyTransformation are plain projections,
        /// so the length of a supplied vector never scales coordinates.
        /// </summary>
        public Vertex3D BasisVectorX { get { return _basisVectorX; } internal set { _basisVectorX = value.Normalise(); } }
        public Vertex3D BasisVectorY { get { return _basisVectorY; } internal set { _basisVectorY = value.Normalise(); } }
        public Vertex3D BasisVectorZ { get { return _basisVectorZ; } internal set { _basisVectorZ = value.Normalise(); } }

        public double RotationX { get; internal set; }
        public double RotationY { get; internal set; }
        public double RotationZ { get; internal set; }

        public Vertex3D Origin { get; internal set; }

        /// <summary>
        /// The rotations stay at their default of zero until this is called after the basis vectors
        /// are set; e.g. BasisVectorX (0.6, 0.8, 0) gives RotationZ = acos(0.6) ≈ 53.13 degrees.
        /// </summary>
        public void CalculateRotationsFromBasisVectors()
        {
            RotationZ = Math.Acos(BasisVectorX.X) / Math.PI * 180.0d;
            RotationY = Math.Acos(BasisVectorZ.Z) / Math.PI * 180.0d;
            RotationX = Math.Asin(BasisVectorY.Z) / Math.PI * 180.0d;
        }

        public void ApplyTransformation(ref Vertex3D centroid)
        {
            // Example: origin (10,0,0), X=(0,1,0), Y=(-1,0,0), Z=(0,0,1) and centroid (10,5,0)
            // give relative (0,5,0), projections (5,0,0) and result (15,0,0).
            var relative = centroid - Origin;
            var rotatedX = relative.Dot(BasisVectorX);
            var rotatedY = relative.Dot(BasisVectorY);
            var rotatedZ = relative.Dot(BasisVectorZ);
            centroid = Origin + new Vertex3D(rotatedX, rotatedY, rotatedZ);
        }
    }
}
