/*
 * Finds a block variable by column name and loads all of its per-block values into memory as a
 * typed array, exposing each value as a double. The factory chooses the element type from the
 * variable's declared data type. A missing name returns null, and an unsupported type throws
 * InvalidEnumArgumentException.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Lanbedex.Importers.Vulcan.Common;
using Newtonsoft.Json.Linq;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy;

internal static class BMFGeomVariable
{
    internal static IBMFGeomVariable? GetVariable(VulcanLegacyReader reader, String name)
    {
        // If several variables share a name, the first one wins.
        var variable = reader.Properties.BlockVariables.FirstOrDefault(v => v.ColumnName == name);

        if (variable == null)
            return null;

        return variable.Type switch
        {
            VulcanDataType.Float => new VulcanBmfGeomVariable<float>(reader.CreateVarStream<float>(variable), reader.Properties.NumBlocks),
            VulcanDataType.Double => new VulcanBmfGeomVariable<double>(reader.CreateVarStream<double>(variable), reader.Properties.NumBlocks),
            VulcanDataType.Int => new VulcanBmfGeomVariable<int>(reader.CreateVarStream<int>(variable), reader.Properties.NumBlocks),
            VulcanDataType.Longlong => new VulcanBmfGeomVariable<long>(reader.CreateVarStream<long>(variable), reader.Properties.NumBlocks),
            _ => throw new InvalidEnumArgumentException($"Variable {variable.ColumnName} is an unexpected data type: {variable.Type}")
        };
    }
}

internal class VulcanBmfGeomVariable<T> : IBMFGeomVariable
{
    internal VulcanBmfGeomVariable(VulcanBmfStream<T> stream, Int32 numBlocks)
    {
        _stream = stream;
        _data = new T[numBlocks];

        // The whole column of numBlocks values is read once here, so later GetValue calls do no
        // I/O.
        stream.Read(_data, numBlocks);
    }

    public Double GetValue(Int32 idx)
    {
        // Converts the stored element to double, e.g. an int 7 becomes 7.0.
        return Convert.ToDouble(_data[idx]);
    }

    private VulcanBmfStream<T> _stream;
    private T[] _data;
}
