/*
 * Stores one mutable value per attribute and lets callers read or write it by list position,
 * column name or attribute object. Name and attribute lookups resolve to the position the
 * attribute had in the constructor's list, so every overload reaches the same record.
 * GetObjectArray returns the current values in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanbedex.Importers.Surpac.BlockModel;

internal class AttributeValueCache
{
    private readonly IReadOnlyList<AttributeCacheRecord> _cache;
    private readonly IReadOnlyDictionary<String, Int32> _nameIndexDict;

    internal AttributeValueCache(IReadOnlyList<SurpacAttribute> attributes)
    {
        _cache = attributes.Select((attr, i) => new AttributeCacheRecord(i, attr)).ToList();
        // ToDictionary throws on a repeated ColumnName, so column names must be unique; each name
        // maps to the same index used for _cache.
        _nameIndexDict = attributes.Select((attr, i) => new KeyValuePair<String, Int32>(attr.ColumnName, i)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    /// <summary>
    /// An unknown name throws KeyNotFoundException from the dictionary lookup.
    /// </summary>
    internal Double GetDoubleValue(String name) => GetDoubleValue(_nameIndexDict[name]);
    internal Double GetDoubleValue(Int32 index) => _cache[index].ValueNumeric;
    internal Double GetDoubleValue(SurpacAttribute attr) => GetDoubleValue(attr.ColumnName);
    
    internal String GetStringValue(String name) => GetStringValue(_nameIndexDict[name]);
    internal String GetStringValue(Int32 index) => _cache[index].ValueString;
    internal String GetStringValue(SurpacAttribute attr) => GetStringValue(attr.ColumnName);

    internal void SetValue(String name, Object value) => SetValue(_nameIndexDict[name], value);
    internal void SetValue(Int32 index, Object value) => _cache[index].Value = value;
    internal void SetValue(SurpacAttribute attr, Object value) => SetValue(attr.ColumnName, value);

    /// <summary>
    /// Element i is the value of the i-th attribute passed to the constructor.
    /// </summary>
    internal Object[] GetObjectArray() => _cache.Select(c => c.Value).ToArray();
}
