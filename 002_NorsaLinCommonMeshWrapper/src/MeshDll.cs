using System;
using System.Collections.Generic;

namespace NorsaLin.Common.MeshWrapper
{
  internal partial class MeshDll
  {
    /// <summary>
    /// Creates a surface with no second polyline argument.
    /// </summary>
    public static ReturnCode SurfaceCreate(
      DelaunayOptions options,
      PolylineWrapper polylines,
      out TriangleMeshWrapper result)
    {
      return MeshDll.SurfaceCreate(options, polylines, out result, (PolylineWrapper) null);
    }

    /// <summary>
    /// Runs the boolean with null options.
    /// </summary>
    public static ReturnCode Boolean(
      IList<TriangleMeshWrapper> TriangleMeshesWrapper,
      BooleanOperation operation,
      out TriangleMeshWrapper result)
    {
      return MeshDll.Boolean(TriangleMeshesWrapper, operation, (BooleanOptions) null, out result);
    }
  }
}
