/*
 * Carries one block as a value that cannot change after construction: a centre point, its width,
 * depth and height, and one rotation value per axis. IBlockProvider exposes the current block as
 * this type through CurrentBlock.
 */
using Lanbedex.Importers.Common.Geometry;

namespace Lanbedex.Importers.Common.BlockModel
{
    public readonly struct BlockRecord
    {
        public BlockRecord(
            Vertex3D centroid,
            double width,
            double depth,
            double height,
            double rotationX,
            double rotationY,
            double rotationZ)
        {
            Centroid = centroid;
            Width = width;
            Depth = depth;
            Height = height;
            RotationX = rotationX;
            RotationY = rotationY;
            RotationZ = rotationZ;
        }

        public Vertex3D Centroid { get; }
        public double Width { get; }
        public double Depth { get; }
        public double Height { get; }
        public double RotationX { get; }
        public double RotationY { get; }
        public double RotationZ { get; }
    }
}
