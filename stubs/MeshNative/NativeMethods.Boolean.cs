// Stand-in for the native mesh kernel's boolean of closed triangle meshes, which no served package
// does: a plain stand-in that, whatever the operation and options, returns the input meshes
// combined into one result mesh (every input's points and triangles, indices shifted).
using System.Collections.Generic;

internal static unsafe partial class NativeMethods
{
    internal static int Boolean(CMeshDLL.tMeshTri** meshes, int count, int operation, CMeshDLL.tBooleanOptions* options, CMeshDLL.tMeshTri* result)
    {
        if (count == 0)
            return InvalidInput;
        var points = new List<(double X, double Y, double Z)>();
        var corners = new List<int>();
        for (int m = 0; m < count; m++)
        {
            CMeshDLL.tMeshTri* mesh = meshes[m];
            if (mesh == null || mesh->TriangleCount == 0)
                return InvalidInput;
            int offset = points.Count;
            for (int i = 0; i < mesh->PointCount; i++)
                points.Add((mesh->X[i], mesh->Y[i], mesh->Z[i]));
            for (int i = 0; i < 3 * mesh->TriangleCount; i++)
                corners.Add(offset + mesh->Triangles[i]);
        }
        SetMesh(result, points, corners);
        return Ok;
    }
}
