/*
 * Describes one column of a block model, including its name, default, data type, location and
 * attached strings. IsNumeric and IsString are derived from Type. Some types count as neither, for
 * example NamedByte, TreeNode and Unknown. Format-specific subclasses fill in the values.
 */
using Lanbedex.Importers.Common.BlockModel;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Lanbedex.Importers.Vulcan.BlockModel;

public abstract class VulcanBlockVariable : IBlockColumn {

    public string? Description { get; internal set; }

    public string? ColumnName { get; internal set; }

    /// <summary>
    /// NamedByte is not counted as numeric here.
    /// </summary>
    public bool IsNumeric => Type == VulcanDataType.Float
        || Type == VulcanDataType.Double
        || Type == VulcanDataType.Byte
        || Type == VulcanDataType.Short
        || Type == VulcanDataType.Int
        || Type == VulcanDataType.Longlong
        || Type == VulcanDataType.NamedInt
        || Type == VulcanDataType.NamedShort;

    /// <summary>
    /// CharStream and Name are the only types treated as text.
    /// </summary>
    public bool IsString => Type == VulcanDataType.CharStream || Type == VulcanDataType.Name;

    public string? Default { get; internal set; }

    public string? Global { get; internal set; }

    public VulcanDataType Type { get; internal set; }

    public ulong Location { get; internal set; }

    public bool ReadOnly { get; internal set; }

    public bool IsSpecialVariable { get; internal set; }

    /// <summary>
    /// The list is created once and is get-only, so it is filled in place.
    /// </summary>
    public List<string> Strings { get; } = [];
}
