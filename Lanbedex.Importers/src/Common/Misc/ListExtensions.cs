/*
 * Index reads that return a caller-supplied fallback instead of throwing, for read-only lists,
 * mutable lists and two-dimensional arrays; a null collection or an out-of-range index both give
 * the fallback.
 */
using System.Collections.Generic;

namespace Lanbedex.Importers.Common.Misc;

internal static class ListExtensions
{
    internal static T TryGetOrDefault<T>(this IReadOnlyList<T> coll, int index, T def = default)
    {
        if (coll == null)
            return def;
        if (index >= coll.Count || index < 0)
            return def;
        return coll[index];
    }

    internal static T TryGetOrDefaultList<T>(this IList<T> coll, int index, T def = default)
    {
        if (coll == null)
            return def;
        if (index >= coll.Count || index < 0)
            return def;
        return coll[index];
    }

    /// <summary>
    /// Each dimension is checked against its own length, so on a 3x2 array (2,1) is read but (1,2)
    /// returns def.
    /// </summary>
    internal static T TryGetOrDefault<T>(this T[,] coll, int i, int j, T def = default)
    {
        if (coll == null)
            return def;
        if (i >= coll.GetLength(0) || i < 0)
            return def;
        if (j >= coll.GetLength(1) || j < 0)
            return def;
        return coll[i, j];
    }
}
