/*
 * Tests whether a boxed value or a type is a built-in numeric kind, by type patterns for objects
 * and by TypeCode for types.
 */
using System;

namespace Lanbedex.Importers.Common.Misc;

internal static class NumericExtensions
{
    /// <summary>
    /// A null object matches no pattern, so it returns false.
    /// </summary>
    public static bool IsNumericType(this object o)
    {
        if (o is byte || o is sbyte || o is ushort || o is uint || o is ulong ||
            o is short || o is int || o is long || o is double || o is float)
            return true;

        return false;
    }

    public static bool IsNumericType(this Type t)
    {
        // Enum types report their underlying type's code, so an int-backed enum counts as numeric;
        // a null Type gives TypeCode.Empty and false.
        var typeCode = Type.GetTypeCode(t);
        switch (typeCode)
        {
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.Double:
            case TypeCode.Single:
            case TypeCode.Decimal:
                return true;
            default:
                return false;
        }
    }
}
