/*
 * Models a 2D point whose X and Y are fixed at construction, with a settable Tag, simple
 * arithmetic and a dot product. Every operator builds a new vertex. The scalar forms copy the left
 * operand's Tag, while the vertex-vertex forms return a vertex with no Tag.
 */
using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.Common.Geometry
{
    public struct Vertex2D : ITaggable
    {
        public Vertex2D(double x, double y, object tag = null) { X = x; Y = y; Tag = tag; }
        public double X { get; }
        public double Y { get; }
        /// <summary>
        /// Because this is a struct, setting Tag changes only the copy it is set on, such as a
        /// local variable.
        /// </summary>
        public object Tag { get; set; }

        #region Arithmetic Operators

        public static Vertex2D operator +(Vertex2D left, Vertex2D right) => new Vertex2D(left.X + right.X, left.Y + right.Y);
        /// <summary>
        /// Adds the scalar to both coordinates: (1,2) + 3 gives (4,5) with the same Tag.
        /// </summary>
        public static Vertex2D operator +(Vertex2D left, double scalar) => new Vertex2D(left.X + scalar, left.Y + scalar, left.Tag);
        public static Vertex2D operator -(Vertex2D left, Vertex2D right) => new Vertex2D(left.X - right.X, left.Y - right.Y);
        public static Vertex2D operator -(Vertex2D left, double scalar) => new Vertex2D(left.X - scalar, left.Y - scalar, left.Tag);
        public static Vertex2D operator *(Vertex2D left, double scalar) => new Vertex2D(left.X * scalar, left.Y * scalar, left.Tag);
        public static Vertex2D operator /(Vertex2D left, double scalar) => new Vertex2D(left.X / scalar, left.Y / scalar, left.Tag);

        #endregion

        public override string ToString() => $"({X},{Y}): Tag: {Tag?.ToString() ?? "<None>"}";
    }

    public static class Vertex2DExtensions
    {
        public static double Dot(this Vertex2D left, Vertex2D right) => left.X * right.X + left.Y * right.Y;
    }
}
