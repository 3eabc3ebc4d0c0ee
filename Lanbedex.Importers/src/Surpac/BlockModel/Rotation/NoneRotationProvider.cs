/*
 * Identity rotation provider: unit axes as basis, zero angles and a zero origin, so a block
 * centroid passes through unchanged.
 */
using Lanbedex.Importers.Common.Geometry;


namespace Lanbedex.Importers.Surpac.BlockModel.Rotation
{
    internal class NoneRotationProvider : ISurpacBlockModelRotationProvider
    {
        public Vertex3D BasisVectorX { get { return Vertex3D.AxisX; } }
        public Vertex3D BasisVectorY { get { return Vertex3D.AxisY; } }
        public Vertex3D BasisVectorZ { get { return Vertex3D.AxisZ; } }

        public double RotationX { get { return 0.0d; } }
        public double RotationY { get { return 0.0d; } }
        public double RotationZ { get { return 0.0d; } }

        public Vertex3D Origin { get { return Vertex3D.Zero; } }

        /// <summary>
        /// Leaves the centroid exactly as passed in, which matches the identity basis and zero
        /// origin above.
        /// </summary>
        public void ApplyTransformation(ref Vertex3D centroid)
        {
            // Do nothing
            return;
        }
    }
}
