/*
 * A triangle mesh as a list of points plus a list of triangles, each given by three integer vertex
 * indices.
 */
using System.Collections.Generic;

namespace NorsaLin.Common.MeshWrapper
{
    internal interface IMeshWrapperTriangleMesh
    {
        IList<IMeshWrapperPoint3D> Points { get; }

        IList<IMeshWrapperTriangleVertices> Triangles { get; }
    }
}
