/*
 * Three integer point indices that name one triangle's corners.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal interface IMeshWrapperTriangleVertices
    {
        int FirstPointIndex { get; }

        int SecondPointIndex { get; }

        int ThirdPointIndex { get; }
    }
}
