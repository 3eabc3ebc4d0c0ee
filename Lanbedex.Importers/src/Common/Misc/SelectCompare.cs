using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanbedex.Importers.Common.Misc;

/// <summary>
/// Allows you to compare on something other than the value in a call to disinct
/// 
/// e.g.
/// var x = new[] {
///    new { 
///         Id = 1, 
///         Any = "A" 
///    },
///    new { 
///         Id = 2, 
///         Any = "G" 
///    },
///    new { 
///         Id = 2, 
///         Any = "A" 
///   }}.Distinct(t => t.Id);
///  
/// Would return the first and the second items in the array (distinct on Id)
/// </summary>
public class SelectCompare<TSource, TCompare> : IEqualityComparer<TSource>
{
    private readonly IEqualityComparer<TCompare> _comparer;
    private readonly Func<TSource, TCompare> _selector;

    public SelectCompare(Func<TSource, TCompare> selector, IEqualityComparer<TCompare> comparer)
    {
        _selector = selector;
        _comparer = comparer;
    }

    public bool Equals(TSource x, TSource y)
    {
        // Both the comparison and the hash go through the same selected key, so items with equal
        // keys are treated as equal.
        return _comparer.Equals(_selector(x), _selector(y));
    }

    public int GetHashCode(TSource obj)
    {
        // The hash must agree with Equals for Distinct to work; using the selected key keeps the
        // two consistent.
        return _comparer.GetHashCode(_selector(obj));
    }
}
