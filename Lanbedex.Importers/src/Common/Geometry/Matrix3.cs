/*
 * Holds a 3x3 matrix of doubles in a two-dimensional array indexed [column, row]. It provides
 * element-wise sum and difference, a matrix product, and builders for the identity and for
 * rotations about each axis. Every operator allocates a fresh array and leaves both operands
 * untouched. ApplyRotationMatrix reads matrices with the same [column, row] indexing.
 */
using System;

namespace Lanbedex.Importers.Common.Geometry
{
    /// <summary>
    /// A column major 3x3 matrix.
    /// 2x3 has 3 columns and 2 rows.
    /// |4 5 6|
    /// |1 2 3|
    /// [0] = |4|    [1] = |5|    [2] = |6|
    ///       |1|          |2|          |3|
    /// </summary>
    public struct Matrix3
    {
        /// <summary>
        /// Reference to the backing array, so copying the struct copies only the reference; a write
        /// through the indexer on one copy shows in all copies.
        /// </summary>
        private readonly double[,] _matrix;

        /// <summary>
        /// Only an explicit new Matrix3() runs this constructor; default(Matrix3) leaves _matrix
        /// null, and the indexer then throws.
        /// </summary>
        public Matrix3()
        {
            _matrix = new double[3, 3];
        }

        public Matrix3(double[,] matrix)
        {
            if (matrix == null) throw new ArgumentNullException(nameof(matrix));
            if (matrix.GetLength(0) != 3 || matrix.GetLength(1) != 3)
                throw new ArgumentOutOfRangeException(nameof(matrix));

            // Keeps the caller's array rather than a copy, so later changes to that array alter
            // this matrix.
            _matrix = matrix;
        }

        public double this[int i, int j]
        {
            get { return _matrix[i, j]; }
            set { _matrix[i, j] = value; }
        }

        #region Operators

        public static Matrix3 operator +(Matrix3 left, Matrix3 right)
        {
            var newMat = new double[3, 3];
            for (var j = 0; j < 3; j++)
                for (var i = 0; i < 3; i++)
                    newMat[i, j] = left[i, j] + right[i, j];

            return new Matrix3(newMat);
        }

        public static Matrix3 operator -(Matrix3 left, Matrix3 right)
        {
            var newMat = new double[3, 3];
            for (var j = 0; j < 3; j++)
                for (var i = 0; i < 3; i++)
                    newMat[i, j] = left[i, j] - right[i, j];

            return new Matrix3(newMat);
        }

        public static Matrix3 operator *(Matrix3 left, Matrix3 right)
        {
            var newMat = new double[3, 3];
            for (var j = 0; j < 3; j++)
                for (var i = 0; i < 3; i++)
                {
                    newMat[i, j] = 0;
                    for (var n = 0; n < 3; n++)
                    {
                        // The element at column i, row j is row j of left times column i of right,
                        // which is the usual product under [column, row] indexing.
                        newMat[i, j] += left[n, j] * right[i, n];
                    }
                }

            return new Matrix3(newMat);
        }

        #endregion

        public static Matrix3 RotationX(double radians)
        {
            // Each inner brace group fills one first index, which is one column, so the printed
            // layout is the transpose of what ApplyRotationMatrix applies: with radians = π/2 it
            // turns (0,1,0) into about (0,0,-1).
            return new Matrix3(new double[,]
            {
                { 1.0, 0.0,              0.0              },
                { 0.0, Math.Cos(radians),-Math.Sin(radians) },
                { 0.0, Math.Sin(radians), Math.Cos(radians) }
            });
        }

        public static Matrix3 RotationY(double radians)
        {
            return new Matrix3(new double[,]
            {
                { Math.Cos(radians), 0.0, Math.Sin(radians) },
                { 0.0,               1.0, 0.0               },
                { -Math.Sin(radians), 0.0, Math.Cos(radians) }
            });
        }

        public static Matrix3 RotationZ(double radians)
        {
            return new Matrix3(new double[,]
            {
                { Math.Cos(radians),-Math.Sin(radians), 0.0 },
                { Math.Sin(radians), Math.Cos(radians), 0.0 },
                { 0.0,               0.0              , 1.0 }
            });
        }

        public static Matrix3 Identity()
        {
            return new Matrix3(new double[,]
            {
                { 1.0, 0.0, 0.0 },
                { 0.0, 1.0, 0.0 },
                { 0.0, 0.0, 1.0 }
            });
        }
    }
}
