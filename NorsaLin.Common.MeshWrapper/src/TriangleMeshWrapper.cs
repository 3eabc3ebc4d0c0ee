/*
 * Copies a host mesh into native memory and reads a native mesh back. The constructor pushes each
 * point's X, Y and Z into three separate native vectors and each triangle's three corner indices
 * into one flat vector, then builds the native mesh from these. Points and Triangles read from the
 * native instance and build new managed lists on each get. GC.KeepAlive keeps the wrapper, and the
 * options, reachable until the native reads and calls are done.
 */
using System;
using System.Collections.Generic;

namespace NorsaLin.Common.MeshWrapper
{
  /// <summary>
  /// The part of TriangleMeshWrapper that copies a host's mesh in and hands a native mesh's points
  /// and triangles back.
  /// </summary>
  internal partial class TriangleMeshWrapper : IMeshWrapperTriangleMesh
  {
    /// <summary>
    /// Copies the host's points and triangles into native vectors and builds the native mesh from
    /// them, with the conversion options when given.
    /// </summary>
    public unsafe TriangleMeshWrapper(IMeshWrapperTriangleMesh triangleMesh, ConversionOptions options)
    {
      // Each vector is constructed in place in its own natively allocated 24-byte block.
      this.m_xCoords = NativeMethods.ConstructDoubleVector((std.DoubleVector*) NativeMethods.@new(24UL));
      this.m_yCoords = NativeMethods.ConstructDoubleVector((std.DoubleVector*) NativeMethods.@new(24UL));
      this.m_zCoords = NativeMethods.ConstructDoubleVector((std.DoubleVector*) NativeMethods.@new(24UL));
      this.m_trianglePoints = NativeMethods.ConstructTrianglePointVector((std.TrianglePointVector*) NativeMethods.@new(24UL));
      // Points are pushed in host order, so a triangle's corner indices refer to positions in this
      // order.
      foreach (IMeshWrapperPoint3D point in triangleMesh.Points)
      {
        NativeMethods.PushBack(this.m_xCoords, point.X);
        NativeMethods.PushBack(this.m_yCoords, point.Y);
        NativeMethods.PushBack(this.m_zCoords, point.Z);
      }
      foreach (IMeshWrapperTriangleVertices triangle in triangleMesh.Triangles)
      {
        // Corners are stored flat, three per triangle, so triangle i sits at 3i to 3i+2, the same
        // layout Triangles reads back.
        NativeMethods.PushBack(this.m_trianglePoints, triangle.FirstPointIndex);
        NativeMethods.PushBack(this.m_trianglePoints, triangle.SecondPointIndex);
        NativeMethods.PushBack(this.m_trianglePoints, triangle.ThirdPointIndex);
      }
      CMeshDLL.tMeshTri* instance = (CMeshDLL.tMeshTri*) NativeMethods.@new(152UL);
      // With no options, a null pointer is passed to the native constructor.
      this.m_instance = NativeMethods.ConstructMeshTri(instance, this.m_xCoords, this.m_yCoords, this.m_zCoords, this.m_trianglePoints, options != null ? options.Instance : null);
      this.m_cleanUp = true;
      // Keeps options reachable until after its native Instance has been used.
      GC.KeepAlive(options);
    }

    public unsafe IList<IMeshWrapperPoint3D> Points
    {
      get
      {
        List<IMeshWrapperPoint3D> points = new List<IMeshWrapperPoint3D>();
        // With PointCount 2, the loop builds two Point3D from X[0], Y[0], Z[0] and X[1], Y[1],
        // Z[1].
        for (int i = 0; i < this.m_instance->PointCount; i++)
          points.Add(new Point3D(this.m_instance->X[i], this.m_instance->Y[i], this.m_instance->Z[i]));
        GC.KeepAlive(this);
        return points;
      }
    }

    public unsafe IList<IMeshWrapperTriangleVertices> Triangles
    {
      get
      {
        List<IMeshWrapperTriangleVertices> triangles = new List<IMeshWrapperTriangleVertices>();
        int* corners = this.m_instance->Triangles;
        for (int i = 0; i < this.m_instance->TriangleCount; i++)
          triangles.Add(new TriangleVertices(corners[3 * i], corners[3 * i + 1], corners[3 * i + 2]));
        GC.KeepAlive(this);
        return triangles;
      }
    }

    private sealed record Point3D(double X, double Y, double Z) : IMeshWrapperPoint3D;

    private sealed record TriangleVertices(int FirstPointIndex, int SecondPointIndex, int ThirdPointIndex) : IMeshWrapperTriangleVertices;
  }
}
