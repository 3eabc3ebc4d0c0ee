/*
 * Read-only point list with one coordinate getter per axis, taking the point index.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal interface IMeshWrapperPoints
    {
        int Count { get; }

        double get_X(int index);

        double get_Y(int index);

        /// <summary>
        /// IndexerName makes the indexer compile as get_Z, matching get_X and get_Y.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Z")]
        double this[int index] { get; }
    }
}
