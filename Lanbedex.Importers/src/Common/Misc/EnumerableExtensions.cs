using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanbedex.Importers.Common.Misc;

internal static class EnumerableExtensions
{
    /// <summary>
    /// Same as SequenceEquals except doesn't crash on nulls.
    /// If a and b are of different types it will still crash.
    /// </summary>
    public static bool SequenceEqualsWithNullCheck<T>(this IEnumerable<T> a, IEnumerable<T> b)
    {
        // Covers both null and the same instance; two nulls return true here.
        if (ReferenceEquals(a, b))
            return true;

        // With exactly one side null the sequences differ; SequenceEqual would throw on the null
        // side.
        if (a == null && b != null)
            return false;

        if (a != null && b == null)
            return false;

        return a.SequenceEqual(b);
    }

    /// <summary>
    /// Project all the way through the list - if they are all the same value return it as a nullable
    /// otherwise return null;
    /// </summary>
    public static T? SameOrNullable<T>(this IEnumerable<T> items)
        where T : struct
    {
        // Tracks "nothing seen yet" separately, because default(T) can be a real element value.
        var first = true;
        var current = default(T);
        foreach (var item in items)
            if (first)
            {
                current = item;
                first = false;
            }
            else if (!Equals(current, item))
            {
                return null; //differs
            }

        // Nothing was enumerated, so there is no common value to return.
        if (first)
            return null; //it was empty

        return current;
    }

    /// <summary>
    /// project all the way through the list - if all values are the same return it otherwise return null
    /// </summary>
    public static T SameOrNull<T>(this IEnumerable<T> items)
        where T : class
    {
        // With no items this returns null, the same result as "values differ".
        var first = true;
        var current = default(T);
        foreach (var item in items)
            if (first)
            {
                current = item;
                first = false;
            }
            else if (!Equals(current, item))
            {
                return null; //differs
            }

        return current;
    }

    /// <summary>
    /// Same as LINQ.Min but works for non-numerics too (selects minimum by selecting a double from each item
    /// and then using the index of the minimum value to pick the item from the items enumerable)
    /// </summary>
    public static int IndexOfMin<T>(this IEnumerable<T> items, Func<T, double> selector)
    {
        // Starting at double.MaxValue means a score equal to MaxValue or NaN is never picked; if
        // every score is like that the result stays -1.
        var min = double.MaxValue;

        var any = false;

        var index = -1;
        var minIndex = -1;

        foreach (var item in items)
        {
            index++;
            any = true;
            var value = selector(item);

            // Strict less-than keeps the first index on ties, e.g. scores 3, 1, 1 give index 1.
            if (value < min)
            {
                minIndex = index;
                min = value;
            }
        }

        if (!any) throw new Exception("Sequence was empty");

        return minIndex;
    }

    /// <summary>
    /// Same as LINQ.Max but works for non-numerics too (selects maximum by selecting a double from each item
    /// and then using the index of the minimum value to pick the item from the items enumerable)
    /// </summary>
    public static int IndexOfMax<T>(this IEnumerable<T> items, Func<T, double> selector)
    {
        // Negating the score turns a maximum into a minimum; on ties the first index wins, as in
        // IndexOfMin.
        return items.IndexOfMin(t => -selector(t));
    }

    /// <summary>
    /// Same as LINQ.Min but works for non-numerics too (selects minimum by selecting a double from each item
    /// and then using the index of the minimum value to pick the item from the items enumerable)
    /// </summary>
    public static T MinItem<T>(this IEnumerable<T> items, Func<T, double> selector)
    {
        var min = double.MaxValue;
        var value = default(T);

        var any = false;

        foreach (var item in items)
        {
            any = true;
            var score = selector(item);

            // Strict less-than keeps the earliest item among equal scores.
            if (score < min)
            {
                value = item;
                min = score;
            }
        }

        if (!any) throw new Exception("Sequence was empty");

        // A null here means no score was below double.MaxValue, or the winning item itself was
        // null.
        if (value == null) throw new Exception("All items return double.MaxValue for this selector");

        return value;
    }

    /// <summary>
    /// Same as LINQ.Min but works for non-numerics too 
    /// and support default and select the absolute minimum
    /// </summary>
    public static T MinItemOrDefault<T>(this IEnumerable<T> items, Func<T, double> selector)
    {
        // An empty sequence, or one where no score is below double.MaxValue, returns default(T)
        // and does not throw.
        var min = double.MaxValue;
        var value = default(T);

        foreach (var item in items)
        {
            var score = selector(item);

            if (score < min)
            {
                value = item;
                min = score;
            }
        }
        return value;
    }

    /// <summary>
    /// Replaces the held item only when the sign of CompareTo equals dir. Ties keep the earlier item,
    /// and initialValue must be beyond every real rank or nothing is picked.
    /// </summary>
    private static T CompareItemOrDefault<T, TRank>(
        IEnumerable<T> items,
        Func<T, TRank> rankSelector,
        TRank initialValue,
        int dir,
        T defaultVal)
        where TRank : IComparable
    {
        var value = initialValue;
        var item = defaultVal;

        foreach (var current in items)
        {
            var rank = rankSelector(current);

            // Only the sign of CompareTo is used, so implementations that return other magnitudes
            // still match.
            if (Math.Sign(rank.CompareTo(value)) == dir)
            {
                item = current;
                value = rank;
            }
        }

        return item;
    }

    /// <summary>
    /// Same as LINQ.Min but works for non-numerics too and support default (minimum value, first item)
    /// </summary>
    public static T MinItemOrDefault<T, TRank>(this IEnumerable<T> items, Func<T, TRank> rankSelector, TRank maxValue, T defaultVal = default)
        where TRank : IComparable
    {
        // Passing maxValue as the start means only ranks strictly below it can be chosen; on no
        // match defaultVal is returned.
        return CompareItemOrDefault(items, rankSelector, maxValue, -1, defaultVal);
    }

    /// <summary>
    /// Same as LINQ.Max but works for non-numerics too and support default (maximum value, first item)
    /// </summary>
    public static T MaxItemOrDefault<T, TRank>(this IEnumerable<T> items, Func<T, TRank> rankSelector, TRank minValue, T defaultVal = default)
        where TRank : IComparable
    {
        // Passing minValue as the start means only ranks strictly above it can be chosen; on no
        // match defaultVal is returned.
        return CompareItemOrDefault(items, rankSelector, minValue, +1, defaultVal);
    }

    /// <summary>
    /// Same as LINQ.Max but works for non-numerics too (selects maximum by selecting a double from each item
    /// and then using the index of the minimum value to pick the item from the items enumerable)
    /// </summary>
    public static T MaxItem<T>(this IEnumerable<T> items, Func<T, double> selector)
    {
        // Negated scores pick the maximum; a score of double.MinValue negates to MaxValue and can
        // never be chosen.
        return items.MinItem(t => -selector(t));
    }

    /// <summary>
    /// Same as LINQ.Max but works for non-numerics too and support default (maximum value, first item)
    /// </summary>
    public static T MaxItemOrDefault<T>(this IEnumerable<T> items, Func<T, double> selector)
    {
        // Negated scores pick the maximum. An empty sequence returns default(T).
        return items.MinItemOrDefault(t => -selector(t));
    }

    /// <summary>
    /// Same as LINQ.Min but works for non-numerics too (selects minimum by selecting a double from each item
    /// and then using the index of the minimum value to pick the item from the items enumerable)
    /// </summary>
    public static T MinItem<T>(this IEnumerable<T> items, Func<T, long> selector)
    {
        // A score equal to long.MaxValue is never chosen; the item then stays default(T) without
        // throwing.
        var min = long.MaxValue;
        var value = default(T);

        var any = false;

        foreach (var item in items)
        {
            any = true;
            var score = selector(item);

            if (score < min)
            {
                value = item;
                min = score;
            }
        }

        if (!any) throw new Exception("Sequence was empty");

        return value;
    }

    /// <summary>
    /// Same as LINQ.Max but works for non-numerics too (selects maximum by selecting a double from each item
    /// and then using the index of the minimum value to pick the item from the items enumerable)
    /// </summary>
    public static T MaxItem<T>(this IEnumerable<T> items, Func<T, long> selector)
    {
        // Negating long.MinValue overflows back to long.MinValue in unchecked code, so that score
        // is treated as the smallest.
        return items.MinItem(t => -selector(t));
    }

    /// <summary>
    /// Count the number of duplicate items in the enumerable using the given comparer
    /// </summary>
    public static int CountDuplicates<T>(this IEnumerable<T> items, IEqualityComparer<T> comparer = null)
    {
        return items.CountDuplicates(a => a, comparer);
    }

    /// <summary>
    /// Count the number of duplicate items in the enumerable using the given comparer for a synthetic value created 
    /// by the selector
    /// </summary>
    public static int CountDuplicates<T, K>(this IEnumerable<T> items, Func<T, K> selector,
        IEqualityComparer<K> comparer = null)
    {
        // A null comparer makes HashSet use the default equality.
        var hs = new HashSet<K>(comparer);

        var duplicates = 0;

        foreach (var item in items)
        {
            var val = selector(item);

            // Counts every repeat after the first, so three equal keys count as 2.
            if (!hs.Add(val)) duplicates++;
        }

        return duplicates;
    }

    /// <summary>
    /// Return the items that are duplicates i.e. appear 2 or more times in the enumerable
    /// 
    /// It's undefined how many times a given item will appear in the output relative to the number of dupes in the input
    /// but you are guaranteed to see each input dupe at least once
    /// </summary>
    public static IEnumerable<K> GetDuplicates<T, K>(this IEnumerable<T> items, Func<T, K> selector,
        IEqualityComparer<K> comparer = null)
    {
        var hs = new Dictionary<K, int>(comparer);

        foreach (var item in items)
        {
            var k = selector(item);

            // Each key is yielded once, on its second sighting; later repeats only raise the
            // count.
            if (hs.TryGetValue(k, out var v))
            {
                if (v == 1)
                    yield return k;

                hs[k] = v + 1;
            }
            else
            {
                hs.Add(k, 1);
            }
        }
    }

    /// <summary>
    /// Return unique objects in the enumerable - generates a list. (Uses distinct only produces an enumerable and you need to ToArray/ToList to deintegrate)
    /// </summary>
    public static IReadOnlyList<T> ToOrderedDistinctList<T>(this IEnumerable<T> items,
        IEqualityComparer<T> comparer = null)
    {
        var l = new List<T>();
        var hs = new HashSet<T>(comparer);

        foreach (var item in items)
            if (!hs.Contains(item))
            {
                l.Add(item);
                hs.Add(item);
            }

        return l;
    }

    /// <summary>
    /// Creates an enumerable that is the same as the input but skips the item at "n"
    /// </summary>
    public static IEnumerable<T> ExceptAt<T>(this IEnumerable<T> source, int n)
    {
        var i = 0;
        foreach (var item in source)
        {
            // A negative n, or one past the end, skips nothing.
            if (n != i) yield return item;
            i++;
        }
    }

    /// <summary>
    /// Skip the last N items in the enumerable rather than the first. 
    /// </summary>
    public static IEnumerable<T> SkipLastN<T>(this IEnumerable<T> source, int n)
    {
        var it = source.GetEnumerator();
        var hasRemainingItems = false;
        // Holds the last n items and only releases an item once more than n are buffered; n = 0
        // yields everything.
        var cache = new Queue<T>(n + 1);

        do
        {
            // The assignment is intentional: the loop condition is the result of MoveNext.
            if (hasRemainingItems = it.MoveNext())
            {
                cache.Enqueue(it.Current);

                if (cache.Count > n)
                    yield return cache.Dequeue();
            }
        } while (hasRemainingItems);
    }

    /// <summary>
    /// Weirdly LINQ doesn't come with a method for this.
    /// </summary>
    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items)
    {
        return items.Where(x => x != null);
    }

    public static HashSet<K> ToHashSet<T, K>(this IEnumerable<T> me, Func<T, K> selector,
        IEqualityComparer<K> comparer = null)
    {
        return new(me.Select(selector), comparer);
    }

    public static HashSet<T> ToHashSet<T>(this IEnumerable<T> me, IEqualityComparer<T> comparer = null)
    {
        return new(me, comparer);
    }

    public static IEnumerable<T> One<T>(this T t)
    {
        return Enumerable.Repeat(t, 1);
    }

    public static IEnumerable<T> Repeat<T>(this T t, int n)
    {
        return Enumerable.Repeat(t, n);
    }

    /// <summary>
    /// Returns default when there are zero items or more than one item, so those cases can't be
    /// told apart from a single default element.
    /// </summary>
    public static T OneOrDefault<T>(this IEnumerable<T> items)
    {
        var one = default(T);
        var any = false;
        foreach (var item in items)
            if (!any)
            {
                one = item;
                any = true;
            }
            else
            {
                return default;
            }

        return one;
    }

    public static IEnumerable<T> Chain<T>(this T t1, params T[] others)
    {
        return t1.One().Concat(others);
    }

    public static IEnumerable<T> Chain<T>(this IEnumerable<T> t1, params T[] others)
    {
        return t1.Concat(others);
    }

    public static IEnumerable<T> Chain<T>(this IEnumerable<T> t1, T t2)
    {
        return t1.Concat(t2.One());
    }


    public static IEnumerable<T> Chain<T>(this T t1, IEnumerable<T> t2)
    {
        return t1.One().Concat(t2);
    }


    public static IEnumerable<T> Chain<T>(IEnumerable<T> t1, IEnumerable<T> t2)
    {
        return t1.Concat(t2);
    }

    public static IEnumerable<T> Concat<T>(params IEnumerable<T>[] items)
    {
        return items.SelectMany(x => x);
    }

    /// <summary>
    /// Provide index of the first item in the sequence that is equal to item
    /// or -1 if no item matches
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> items, T item)
    {
        int i = 0;
        // Handled on its own path because calling item.Equals on null would throw.
        if (item == null)
        {
            foreach (T a in items)
            {
                if (a == null)
                    return i;
                i++;
            }
            return -1;
        }

        foreach (T a in items)
        {
            if (item.Equals(a))
                return i;

            i++;
        }
        return -1;
    }

    public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
    {
        int i = 0;
        foreach (T a in items)
        {
            if (predicate(a))
                return i;
            i++;
        }
        return -1;
    }

    public static double WeightedAverage<T>(this IEnumerable<T> items, Func<T, double> selector,
        Func<T, double> weightSelector, double threshold = 0)
    {
        var weightedSum = 0.0;
        var sumOfWeights = 0.0;

        foreach (var item in items)
        {
            var weight = weightSelector(item);

            weightedSum += selector(item) * weight;
            sumOfWeights += weight;
        }

        // If the total weight is at or below threshold the result is 0 rather than a division;
        // e.g. weights summing to 0 give 0.
        return sumOfWeights > threshold ? weightedSum / sumOfWeights : 0;
    }


    public static double UnweightedAverage<T>(this IEnumerable<T> items, Func<T, double> selector,
        Func<T, double> weightSelector, double threshold = 0)
    {
        var weightedSum = 0.0;
        var sumOfWeights = 0.0;

        foreach (var item in items)
        {
            var weight = weightSelector(item);

            // The value is summed without its weight but still divided by the weight sum; e.g.
            // values 2 and 4 with weights 1 and 1 give 3.
            weightedSum += selector(item);
            sumOfWeights += weight;
        }

        return sumOfWeights > threshold ? weightedSum / sumOfWeights : 0;
    }

    public static double? WeightedAverageNullable<T>(this IEnumerable<T> items, Func<T, double> selector,
        Func<T, double> weightSelector, double threshold = 0)
    {
        var weightedSum = 0.0;
        var sumOfWeights = 0.0;

        var any = false;
        foreach (var item in items)
        {
            any = true;
            var weight = weightSelector(item);

            weightedSum += selector(item) * weight;
            sumOfWeights += weight;
        }

        // An empty input gives null, while a weight total at or below threshold gives 0.
        if (!any) return null;

        return sumOfWeights > threshold ? weightedSum / sumOfWeights : 0;
    }

    public static double? UnweightedAverageNullable<T>(this IEnumerable<T> items, Func<T, double> selector,
        Func<T, double> weightSelector, double threshold = 0)
    {
        var weightedSum = 0.0;
        var sumOfWeights = 0.0;

        var any = false;
        foreach (var item in items)
        {
            any = true;
            var weight = weightSelector(item);

            weightedSum += selector(item);
            sumOfWeights += weight;
        }

        if (!any) return null;

        return sumOfWeights > threshold ? weightedSum / sumOfWeights : 0;
    }

    public static IEnumerable<TSource> Distinct<TSource, TCompare>(this IEnumerable<TSource> items,
        Func<TSource, TCompare> selector)
    {
        return items.Distinct(selector, EqualityComparer<TCompare>.Default);
    }

    public static IEnumerable<TSource> Distinct<TSource, TCompare>(this IEnumerable<TSource> items,
        Func<TSource, TCompare> selector, IEqualityComparer<TCompare> comparer)
    {
        return items.Distinct(new SelectCompare<TSource, TCompare>(selector, comparer));
    }

    /// <summary>
    /// Return a sample of un determined size N where N is less than or
    /// equal to count
    /// </summary>
    public static List<T> Sample<T>(this IEnumerable<T> items, int count)
    {
        return items.Sample(count, new Random());
    }

    /// <summary>
    /// Return a sample of un determined size N where N is less than or
    /// equal to count
    /// </summary>
    public static List<T> Sample<T>(this IEnumerable<T> items, int count, Random random)
    {
        var ls = items.ToList();

        if (count >= ls.Count) return ls;

        // Each item is kept with probability count/Count, so the expected size is count but the
        // real size varies; e.g. 10 items with count 4 gives factor 0.6.
        var reductionFactor = (double)(ls.Count - count) / ls.Count;

        return ls.Where(_ => random.NextDouble() > reductionFactor).ToList();
    }

    public static bool IsInOrder<T>(this IEnumerable<T> items) where T : IComparable
    {
        var en = items.GetEnumerator();

        if (!en.MoveNext())
            return true;

        var last = en.Current;

        while (en.MoveNext())
        {
            // Equal neighbours count as ordered, so the check is non-decreasing.
            if (last.CompareTo(en.Current) > 0)
                return false;

            last = en.Current;
        }

        return true;
    }

    public static IEnumerable<Tuple<T, T>> EnumeratePairs<T>(this IEnumerable<T> items)
    {
        return items.EnumeratePairs(Tuple.Create);
    }

    /// <summary>
    /// Pair up consecutive elements in an enumerable and select a value based on both elements
    /// </summary>
    public static IEnumerable<Tuple<T, T>> EnumeratePairsLoop<T>(this IEnumerable<T> items)
    {
        return items.EnumeratePairsLoop(Tuple.Create);
    }

    /// <summary>
    /// Pair up consecutive elements in an enumerable and select a value based on both elements
    /// </summary>
    public static IEnumerable<TPair> EnumeratePairs<T, TPair>(this IEnumerable<T> items, Func<T, T, TPair> pairFunc)
    {
        // The enumerator is never disposed here.
        var enumerator = items.GetEnumerator();
        if (!enumerator.MoveNext())
            yield break;

        var last = enumerator.Current;

        while (enumerator.MoveNext())
        {
            yield return pairFunc(last, enumerator.Current);

            last = enumerator.Current;
        }
    }

    /// <summary>
    /// Pair up consecutive elements in an enumerable and select a value based on both elements (including the last item
    /// and the first item)
    /// </summary>
    public static IEnumerable<TPair> EnumeratePairsLoop<T, TPair>(this IEnumerable<T> items,
        Func<T, T, TPair> pairFunc)
    {
        var hasPairs = false;
        var firstItem = default(T);

        using var it = items.GetEnumerator();
        if (!it.MoveNext())
            yield break;

        firstItem = it.Current;
        var last = it.Current;
        while (it.MoveNext())
        {
            hasPairs = true;
            yield return pairFunc(last, it.Current);

            last = it.Current;
        }

        // A single item yields no pair, not a pair of that item with itself.
        if (hasPairs)
            yield return pairFunc(last, firstItem);
    }

    /// <summary>
    /// Yields all the nodes in the tree using the provided function to select the children
    /// depth first
    /// </summary>
    public static IEnumerable<T> TraverseDepthFirst<T>(T item, Func<T, IEnumerable<T>> childSelector)
    {
        var stack = new Stack<T>();
        stack.Push(item);

        while (stack.Any())
        {
            var next = stack.Pop();
            yield return next;

            // Children are pushed in order, so the last child comes out first. A null child list
            // counts as empty. Cycles never end.
            foreach (var child in childSelector(next) ?? Enumerable.Empty<T>())
                stack.Push(child);
        }
    }

    /// <summary>
    /// Pairs consecutive triples together into a tuple. Ignores partial tuples where there are not 3 items left.
    /// </summary>
    public static IEnumerable<Tuple<T, T, T>> EnumerateCompleteTriples<T>(this IEnumerable<T> items)
    {
        var enumerator = items.GetEnumerator();
        while (true)
        {
            if (!enumerator.MoveNext()) yield break;
            var a = enumerator.Current;
            if (!enumerator.MoveNext()) yield break;
            var b = enumerator.Current;
            if (!enumerator.MoveNext()) yield break;
            var c = enumerator.Current;

            yield return Tuple.Create(a, b, c);
        }
    }

    /// <summary>
    /// Pairs consecutive quads together into a tuple. Ignores partial tuples where there are not 4 items left.
    /// </summary>
    public static IEnumerable<Tuple<T, T, T, T>> EnumerateCompleteQuads<T>(this IEnumerable<T> items)
    {
        var enumerator = items.GetEnumerator();
        while (true)
        {
            if (!enumerator.MoveNext()) yield break;
            var a = enumerator.Current;
            if (!enumerator.MoveNext()) yield break;
            var b = enumerator.Current;
            if (!enumerator.MoveNext()) yield break;
            var c = enumerator.Current;
            if (!enumerator.MoveNext()) yield break;
            var d = enumerator.Current;

            yield return Tuple.Create(a, b, c, d);
        }
    }


    /// <summary>
    /// Tests if two sequences are equal (contains the same elements) but in any order.
    /// </summary>
    public static bool SequenceEqualsAsSet<T>(this IEnumerable<T> first, IEnumerable<T> second,
        IEqualityComparer<T> comparer = null)
    {
        var hashset = new HashSet<T>(second, comparer);
        return hashset.SetEquals(first);
    }

    /// <summary>
    /// Merges adjacent items in a sequence if valid
    /// </summary>
    public static IEnumerable<T> MergeAdjacent<T>(this IEnumerable<T> self, Func<T, T, bool> shouldMerge,
        Func<T, T, T> merge)
    {
        var iter = self.GetEnumerator();

        if (!iter.MoveNext())
            yield break;

        var prevItem = iter.Current;
        var currentItem = iter.Current;

        while (iter.MoveNext())
        {
            var nextItem = iter.Current;

            // Decides using the previous raw item, not the merged item built so far.
            if (shouldMerge(prevItem, nextItem))
            {
                //join the two items together
                currentItem = merge(currentItem, nextItem);
            }
            else
            {
                //not valid, return the item and start again
                yield return currentItem;
                currentItem = nextItem;
            }

            prevItem = nextItem;
        }

        // The final run is always emitted when the input is non-empty.
        yield return currentItem;
    }
}
