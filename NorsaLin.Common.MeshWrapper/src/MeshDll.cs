/*
 * Passes surface triangulation and mesh boolean requests to the native library and turns each
 * outcome into a managed mesh. Each full overload constructs an empty 152-byte native mesh and
 * passes the raw pointers of its wrapper arguments, with null for any absent wrapper. Wrap then
 * pairs the native return code with that mesh. The short overloads forward with a null boundary or
 * null boolean options.
 */
using System;
using System.Collections.Generic;

namespace NorsaLin.Common.MeshWrapper
{
  internal partial class MeshDll
  {
    public static ReturnCode SurfaceCreate(
      DelaunayOptions options,
      PolylineWrapper polylines,
      out TriangleMeshWrapper result)
    {
      // Forwards with a null boundary, which reaches native code as a null pointer.
      return MeshDll.SurfaceCreate(options, polylines, out result, null);
    }

    public static ReturnCode Boolean(
      IList<TriangleMeshWrapper> triangleMeshes,
      BooleanOperation operation,
      out TriangleMeshWrapper result)
    {
      return MeshDll.Boolean(triangleMeshes, operation, null, out result);
    }

    /// <summary>
    /// Triangulates the polylines into a surface; a boundary, when given, keeps only the triangles
    /// inside its closed polylines. The result is null unless the code is Ok.
    /// </summary>
    public static unsafe ReturnCode SurfaceCreate(
      DelaunayOptions options,
      PolylineWrapper polylines,
      out TriangleMeshWrapper result,
      PolylineWrapper boundary)
    {
      CMeshDLL.tMeshTri* mesh = NativeMethods.ConstructMeshTri((CMeshDLL.tMeshTri*) NativeMethods.@new(152UL));
      ReturnCode code = (ReturnCode) NativeMethods.SurfaceCreate(
        options != null ? options.Instance : null,
        polylines != null ? polylines.Instance : null,
        mesh,
        boundary != null ? boundary.Instance : null);
      return MeshDll.Wrap(mesh, code, out result);
    }

    /// <summary>
    /// Runs the boolean operation on the meshes. The result is null unless the code is Ok.
    /// </summary>
    public static unsafe ReturnCode Boolean(
      IList<TriangleMeshWrapper> triangleMeshes,
      BooleanOperation operation,
      BooleanOptions options,
      out TriangleMeshWrapper result)
    {
      int count = triangleMeshes != null ? triangleMeshes.Count : 0;
      // Holds one native pointer per input mesh. A null list gives count 0, so native code gets an
      // empty array. Every element must be non-null, because its Instance is read here.
      CMeshDLL.tMeshTri** meshes = stackalloc CMeshDLL.tMeshTri*[count];
      for (int i = 0; i < count; i++)
        meshes[i] = triangleMeshes[i].Instance;
      CMeshDLL.tMeshTri* mesh = NativeMethods.ConstructMeshTri((CMeshDLL.tMeshTri*) NativeMethods.@new(152UL));
      ReturnCode code = (ReturnCode) NativeMethods.Boolean(meshes, count, (int) operation, options != null ? options.Instance : null, mesh);
      // Keeps the list, and the wrappers it holds, reachable until the native call returns, so
      // they are not collected while native code uses their pointers.
      GC.KeepAlive(triangleMeshes);
      return MeshDll.Wrap(mesh, code, out result);
    }

    private static unsafe ReturnCode Wrap(CMeshDLL.tMeshTri* mesh, ReturnCode code, out TriangleMeshWrapper result)
    {
      // The mesh is wrapped before the code is checked, so on failure it is handed to the
      // wrapper's Dispose. The caller then gets null and only the code.
      result = new TriangleMeshWrapper(mesh);
      if (code != ReturnCode.Ok)
      {
        result.Dispose();
        result = null;
      }
      return code;
    }
  }
}
