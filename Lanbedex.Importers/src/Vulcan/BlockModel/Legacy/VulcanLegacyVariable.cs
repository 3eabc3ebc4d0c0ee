/*
 * Fills one block variable definition from a JSON object taken from the legacy header. Each
 * missing or unconvertible key falls back to null, 0 or false. Enumerated strings are collected
 * from numbered keys.
 */
using System;
using Lanbedex.Importers.Vulcan.Common;
using Newtonsoft.Json.Linq;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy;

internal class VulcanLegacyVariable : VulcanBlockVariable
{
    internal VulcanLegacyVariable(JObject json, bool isSpecial)
    {
        Description = json.TryConvertValue<String>("description", Convert.ToString, out var description) ? description : null;
        ColumnName = json.TryConvertValue<String>("name", Convert.ToString, out var name) ? name : null;
        Default = json.TryConvertValue<String>("default", Convert.ToString, out var defaultValue) ? defaultValue : null;
        Global = json.TryConvertValue<String>("global", Convert.ToString, out var global) ? global : null;
        // An unparseable or missing type leaves the enum's zero value.
        Type = json.TryConvertValue<VulcanDataType>("type", s => VulcanDataTypeExtensions.ParseLegacyDataType(Convert.ToString(s)), out var type) ? type : 0;
        Location = json.TryConvertValue("location", Convert.ToUInt64, out var location) ? location : 0;
        ReadOnly = json.TryConvertValue("read_only", Convert.ToBoolean, out var readOnly) && readOnly;
        // Reads string_0, string_1 and so on until the first missing key, so string_0, string_1,
        // string_3 yields only the first two.
        var idx = 0;
        for (; ; )
        {
            var token = $"string_{idx++}";
            if (!json.TryConvertValue<String>(token, Convert.ToString, out var stringValue))
                break;

            Strings.Add(stringValue);
        }

        IsSpecialVariable = isSpecial;
    }
}
