/*
 * Read-only polylines, each with a point count, a closed flag and coordinates addressed first by
 * polyline index and then by point index.
 */
using System.Runtime.InteropServices;

namespace NorsaLin.Common.MeshWrapper
{
    internal interface IMeshWrapperPolylines
    {
        int Count { get; }

        int get_PointCount(int index);

        /// <summary>
        /// The bool return is marshalled as a one-byte value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_Closed(int index);

        double get_X(int index, int pointIndex);

        double get_Y(int index, int pointIndex);

        [global::System.Runtime.CompilerServices.IndexerName("Z")]
        double this[int index, int pointIndex] { get; }
    }
}
