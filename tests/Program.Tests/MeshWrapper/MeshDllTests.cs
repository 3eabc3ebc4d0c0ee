using System.Collections.Generic;
using System.Linq;
using NorsaLin.Common.MeshWrapper;
using Xunit;

namespace Program.Tests.MeshWrapper
{
    public class MeshDllTests
    {
        private sealed record Point(double X, double Y, double Z) : IMeshWrapperPoint3D;

        private sealed record Corners(int FirstPointIndex, int SecondPointIndex, int ThirdPointIndex) : IMeshWrapperTriangleVertices;

        private sealed record Mesh(IList<IMeshWrapperPoint3D> Points, IList<IMeshWrapperTriangleVertices> Triangles) : IMeshWrapperTriangleMesh;

        /// <summary>
        /// Adapter over point arrays. X and Y come from the get_ methods, Z from the indexer.
        /// </summary>
        private sealed class Polylines : IMeshWrapperPolylines
        {
            private readonly Point[][] m_lines;
            private readonly bool[] m_closed;

            public Polylines(Point[][] lines, bool[] closed)
            {
                m_lines = lines;
                m_closed = closed;
            }

            public int Count => m_lines.Length;
            public int get_PointCount(int index) => m_lines[index].Length;
            public bool get_Closed(int index) => m_closed[index];
            public double get_X(int index, int pointIndex) => m_lines[index][pointIndex].X;
            public double get_Y(int index, int pointIndex) => m_lines[index][pointIndex].Y;
            public double this[int index, int pointIndex] => m_lines[index][pointIndex].Z;
        }

        [Fact]
        public void SurfaceFromClosedAndInnerPolylineUsesEveryPointInsideTheBoundaryKeepingZ()
        {
            // Z differs at every corner, so a moved or re-interpolated point fails the exact match
            // below.
            Point[] outer = { new(0, 0, 1), new(10, 0, 2), new(10, 10, 3), new(0, 10, 4) };
            // This open two-point line lies inside the boundary and must still appear in the
            // surface.
            Point[] inner = { new(4, 5, 7), new(6, 5, 8) };
            using var polylines = new PolylineWrapper(new Polylines(new[] { outer, inner }, new[] { true, false }));
            using var options = new DelaunayOptions();

            Assert.Equal(ReturnCode.Ok, MeshDll.SurfaceCreate(options, polylines, out TriangleMeshWrapper result));
            using (result)
            {
                IList<IMeshWrapperPoint3D> points = result.Points;
                Assert.Equal(points.Count, result.PointCount);
                // The comparison is exact: input points must pass through unchanged, Z included.
                Assert.All(outer.Concat(inner), p => Assert.Contains(points, q => q.X == p.X && q.Y == p.Y && q.Z == p.Z));
                double area = 0;
                foreach (IMeshWrapperTriangleVertices t in result.Triangles)
                {
                    IMeshWrapperPoint3D a = points[t.FirstPointIndex], b = points[t.SecondPointIndex], c = points[t.ThirdPointIndex];
                    // Each triangle's centroid must lie within the 10 x 10 boundary.
                    Assert.InRange((a.X + b.X + c.X) / 3, 0, 10);
                    Assert.InRange((a.Y + b.Y + c.Y) / 3, 0, 10);
                    // Signed area from the cross product. A total of 100 fits triangles covering
                    // the square once with counter-clockwise winding; a clockwise, overlapping or
                    // missing triangle would change the sum.
                    area += ((b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y)) / 2;
                }
                Assert.Equal(100, area, 6);
            }
        }

        [Fact]
        public void BooleanResultHoldsBothInputsTriangles()
        {
            var first = new Mesh(new IMeshWrapperPoint3D[] { new Point(0, 0, 0), new Point(1, 0, 0), new Point(0, 1, 0) }, new IMeshWrapperTriangleVertices[] { new Corners(0, 1, 2) });
            var second = new Mesh(new IMeshWrapperPoint3D[] { new Point(5, 5, 5), new Point(6, 5, 5), new Point(5, 6, 5), new Point(6, 6, 6) },
                new IMeshWrapperTriangleVertices[] { new Corners(0, 1, 2), new Corners(1, 3, 2) });
            using var a = new TriangleMeshWrapper(first);
            using var b = new TriangleMeshWrapper(second);

            // The two meshes do not touch, so the union keeps all 3 + 4 = 7 points.
            Assert.Equal(ReturnCode.Ok, MeshDll.Boolean(new[] { a, b }, BooleanOperation.Union, out TriangleMeshWrapper result));
            using (result)
            {
                Assert.Equal(7, result.PointCount);
                IList<IMeshWrapperPoint3D> points = result.Points;
                var triangles = result.Triangles.Select(t => new[] { points[t.FirstPointIndex], points[t.SecondPointIndex], points[t.ThirdPointIndex] }).ToList();
                var expected = new[] { first, second }.SelectMany(m => m.Triangles.Select(t => new[] { m.Points[t.FirstPointIndex], m.Points[t.SecondPointIndex], m.Points[t.ThirdPointIndex] }));
                // This is a sequence comparison, so triangles must keep input order and corner
                // order.
                Assert.Equal(expected.Select(t => t.Select(p => (p.X, p.Y, p.Z))), triangles.Select(t => t.Select(p => (p.X, p.Y, p.Z))));
            }
        }

        [Fact]
        public void NoPolylinesOrNoMeshesIsInvalidInputWithNoResult()
        {
            using var empty = new PolylineWrapper(new Polylines(new Point[0][], new bool[0]));
            // Empty polylines give InvalidInput and a null result, even with null options.
            Assert.Equal(ReturnCode.InvalidInput, MeshDll.SurfaceCreate(null, empty, out TriangleMeshWrapper surface));
            Assert.Null(surface);
            Assert.Equal(ReturnCode.InvalidInput, MeshDll.SurfaceCreate(null, null, out surface));
            Assert.Null(surface);

            // An empty mesh list and a null one both give InvalidInput.
            Assert.Equal(ReturnCode.InvalidInput, MeshDll.Boolean(new List<TriangleMeshWrapper>(), BooleanOperation.Union, out TriangleMeshWrapper combined));
            Assert.Null(combined);
            using var options = new BooleanOptions();
            Assert.Equal(ReturnCode.InvalidInput, MeshDll.Boolean(null, BooleanOperation.Intersection, options, out combined));
            Assert.Null(combined);
        }
    }
}
