/*
 * Helpers that read optional values from a JSON object. They report with a bool whether the key or
 * keys were found and give a default otherwise.
 */
using Lanbedex.Importers.Common.Geometry;
using Newtonsoft.Json.Linq;
using System;

namespace Lanbedex.Importers.Vulcan.Common;

internal static class JObjectExtensions {
    /// <summary>
    /// A missing key gives default and false. A present key always runs convFunc, even on a null
    /// token, and any exception from the conversion reaches the caller.
    /// </summary>
    internal static bool TryConvertValue<T>(this JObject obj, string key, Func<JToken, T> convFunc, out T value) {
        if (obj.TryGetValue(key, out JToken? jt)) {
            value = convFunc(jt);
            return true;
        }
        value = default;
        return false;
    }
    /// <summary>
    /// Stops at the first coordinate that is missing or NaN; for example, x=1, y=NaN returns false
    /// with Vertex3D.Invalid.
    /// </summary>
    internal static bool TryGetVertex(this JObject obj, string keyX, string keyY, string keyZ, out Vertex3D value) {
        if (obj.TryConvertValue(keyX, Convert.ToDouble, out double x)
            && !double.IsNaN(x)
            && obj.TryConvertValue(keyY, Convert.ToDouble, out double y)
            && !double.IsNaN(y)
            && obj.TryConvertValue(keyZ, Convert.ToDouble, out double z)
            && !double.IsNaN(z)) {
            value = new Vertex3D(x, y, z);
            return true;
        }
        value = Vertex3D.Invalid;
        return false;
    }
}
