/*
 * Models a 3D point or vector with coordinates fixed at construction, a settable Tag,
 * component-wise arithmetic and named constant vectors; all-NaN coordinates mark a missing value,
 * which Valid tests. The extension methods add dot and cross products, length, normalisation and
 * rotation by a Matrix3. The scalar operators and Normalise keep the left operand's Tag. The
 * vertex-vertex operators, Cross and ApplyRotationMatrix return a vertex with no Tag.
 */
using Lanbedex.Importers.Common.Misc;
using System;

namespace Lanbedex.Importers.Common.Geometry
{
    public struct Vertex3D : ITaggable
    {
        public Vertex3D(double x, double y, double z, object tag = null) { X = x; Y = y; Z = z; Tag = tag; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public object Tag { get; set; }

        /// <summary>
        /// False when any coordinate is NaN; infinities still count as valid.
        /// </summary>
        public bool Valid => !double.IsNaN(X) && !double.IsNaN(Y) && !double.IsNaN(Z);

        #region Arithmetic Operators

        public static Vertex3D operator +(Vertex3D left, Vertex3D right) => new Vertex3D(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        public static Vertex3D operator +(Vertex3D left, double scalar) => new Vertex3D(left.X + scalar, left.Y + scalar, left.Z + scalar, left.Tag);
        public static Vertex3D operator -(Vertex3D left, Vertex3D right) => new Vertex3D(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        public static Vertex3D operator -(Vertex3D left, double scalar) => new Vertex3D(left.X - scalar, left.Y - scalar, left.Z - scalar, left.Tag);
        /// <summary>
        /// Multiplies component by component rather than forming a dot or cross product: (1,2,3) *
        /// (4,5,6) gives (4,10,18).
        /// </summary>
        public static Vertex3D operator *(Vertex3D left, Vertex3D right) => new Vertex3D(left.X * right.X, left.Y * right.Y, left.Z * right.Z);
        public static Vertex3D operator *(Vertex3D left, double scalar) => new Vertex3D(left.X * scalar, left.Y * scalar, left.Z * scalar, left.Tag);
        public static Vertex3D operator /(Vertex3D left, double scalar) => new Vertex3D(left.X / scalar, left.Y / scalar, left.Z / scalar, left.Tag);

        #endregion

        public override string ToString() => $"({X},{Y},{Z}): Tag: {Tag?.ToString() ?? "<None>"}";
        /// <summary>
        /// Each of these properties builds a new vertex on every read.
        /// </summary>
        public static Vertex3D Zero { get { return new Vertex3D(0, 0, 0); } }
        public static Vertex3D AxisX { get { return new Vertex3D(1, 0, 0); } }
        public static Vertex3D AxisY { get { return new Vertex3D(0, 1, 0); } }
        public static Vertex3D AxisZ { get { return new Vertex3D(0, 0, 1); } }
        public static Vertex3D Invalid { get { return new Vertex3D(double.NaN, double.NaN, double.NaN); } }
    }

    public static class Vertex3DExtensions
    {
        /// <summary>
        /// Row i of the result sums mat[column, i] times the matching coordinate, the same [column,
        /// row] reading Matrix3 uses. With Identity the point comes back unchanged, apart from
        /// losing its Tag.
        /// </summary>
        internal static Vertex3D ApplyRotationMatrix(this Matrix3 mat, Vertex3D vertex)
        {
            var newVertex = new double[3];
            for (var i = 0; i < 3; i++)
            {
                newVertex[i] = mat[0, i] * vertex.X +
                               mat[1, i] * vertex.Y +
                               mat[2, i] * vertex.Z;
            }

            return new Vertex3D(newVertex[0], newVertex[1], newVertex[2]);
        }

        /// <summary>
        /// Uses exact comparison, so a coordinate as small as 1e-300 is not treated as zero.
        /// </summary>
        internal static bool IsZero(this Vertex3D vertex) => vertex.X == 0 && vertex.Y == 0 && vertex.Z == 0;
        internal static double Dot(this Vertex3D left, Vertex3D right) => left.X * right.X + left.Y * right.Y + left.Z * right.Z;
        /// <summary>
        /// Right-handed cross product: AxisX.Cross(AxisY) gives (0,0,1), which is AxisZ.
        /// </summary>
        internal static Vertex3D Cross(this Vertex3D left, Vertex3D right) => new Vertex3D(left.Y * right.Z - left.Z * right.Y,
                                                                                           left.Z * right.X - left.X * right.Z,
                                                                                           left.X * right.Y - left.Y * right.X);

        internal static Vertex3D Normalise(this Vertex3D vertex)
        {
            // A squared-length limit of 1e-10 rejects any vector shorter than 1e-5, which keeps
            // the division below away from a near-zero length.
            if (vertex.SizeSquared() < 1e-10)
                throw new Exception("Attempting to normalise a vector very close to zero length.");

            var inverseMagnitude = 1.0 / vertex.Size();
            return new Vertex3D(vertex.X * inverseMagnitude, vertex.Y * inverseMagnitude, vertex.Z * inverseMagnitude, vertex.Tag);
        }

        internal static double Size(this Vertex3D vertex) => Math.Sqrt(vertex.SizeSquared());
        internal static double SizeSquared(this Vertex3D vertex) => vertex.X * vertex.X + vertex.Y * vertex.Y + vertex.Z * vertex.Z;
    }
}
