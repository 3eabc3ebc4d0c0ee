/*
 * Maps stored type codes to the single VulcanDataType enum. There are three maps: legacy numeric
 * codes 1 to 11, legacy type names, and V10 numeric codes 0 to 5. The same type has different
 * numbers in the two formats, so Float is 4 in legacy files but 0 in V10. Any unmatched code or
 * name becomes Unknown rather than throwing.
 */
using System;

namespace Lanbedex.Importers.Vulcan.BlockModel;

internal static class VulcanDataTypeExtensions {
    internal static VulcanDataType ParseLegacyDataType(int dataType) {
        return dataType switch {
            1 => VulcanDataType.TreeNode,
            2 => VulcanDataType.CharStream,
            3 => VulcanDataType.Double,
            4 => VulcanDataType.Float,
            5 => VulcanDataType.Longlong,
            6 => VulcanDataType.Int,
            7 => VulcanDataType.Short,
            8 => VulcanDataType.Byte,
            9 => VulcanDataType.NamedByte,
            10 => VulcanDataType.NamedShort,
            11 => VulcanDataType.NamedInt,
            _ => VulcanDataType.Unknown,
        };
    }
    /// <summary>
    /// Matching ignores case, so "Float" and "FLOAT" both give Float. A null string throws
    /// NullReferenceException at ToLowerInvariant.
    /// </summary>
    internal static VulcanDataType ParseLegacyDataType(string dataType) {
        return dataType.ToLowerInvariant() switch {
            "treenode" => VulcanDataType.TreeNode,
            "charstream" => VulcanDataType.CharStream,
            "double" => VulcanDataType.Double,
            "float" => VulcanDataType.Float,
            "longlong" => VulcanDataType.Longlong,
            "int" => VulcanDataType.Int,
            "short" => VulcanDataType.Short,
            "byte" => VulcanDataType.Byte,
            "namedbyte" => VulcanDataType.NamedByte,
            "namedshort" => VulcanDataType.NamedShort,
            "namedint" => VulcanDataType.NamedInt,
            _ => VulcanDataType.Unknown,
        };
    }
    /// <summary>
    /// Name is produced only by this V10 map. TreeNode, CharStream, Longlong and the Named types
    /// come only from the legacy maps.
    /// </summary>
    internal static VulcanDataType ParseV10DataType(this int dataType) {
        return dataType switch {
            0 => VulcanDataType.Float,
            1 => VulcanDataType.Double,
            2 => VulcanDataType.Int,
            3 => VulcanDataType.Byte,
            4 => VulcanDataType.Name,
            5 => VulcanDataType.Short,
            _ => VulcanDataType.Unknown,
        };
    }
}
