/*
 * Reads block records from a block model stream. Reset seeks to the block data and builds the
 * geometry lookup. It also creates one buffered variable for each non-special block variable, each
 * fed by a typed stream from CreateVarStream. ReadBlock builds a record from the block's geometry
 * and the model orientation, then passes the next value of every buffered variable to a column
 * reader. GeomLookup and BufferedVariables are only filled by Reset, so Reset must run before
 * ReadBlock.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy;

internal class VulcanLegacyReader : VulcanBlockReaderBase
{
    /// <summary>
    /// Reset fills this in the order of Properties.BlockVariables, skipping special variables, and
    /// ReadBlock walks it once per record.
    /// </summary>
    internal List<IndexedVariable> BufferedVariables { get; } = [];

    internal VulcanLegacyReader(Stream stream, bool closeStreamOnDispose = true, bool doCorruptCheck = false)
        : base(stream, closeStreamOnDispose)
    {
        // The properties are built with a reference to this reader, and doCorruptCheck is passed
        // on unchanged.
        Properties = new VulcanPropertiesLegacy(this, doCorruptCheck);
    }

    internal VulcanPropertiesLegacy LegacyProperties => Properties as VulcanPropertiesLegacy;

    private VulcanLegacyBlockGeom GeomLookup { get; set; }

    public BMFPage GetPage(Int64 location)
    {
        var page = new BMFPage();
        GetPage(location, page);

        return page;
    }

    public void GetPage(Int64 location, BMFPage page)
    {
        // The reader seeks only when the stream is somewhere else, so back-to-back page reads
        // carry on without a seek.
        if (BaseStream.Position != location)
            BaseStream.Seek(location, SeekOrigin.Begin);

        BaseStream.Read(page.DataBuf, 0, page.DataBuf.Length);
    }

    internal override void Reset()
    {
        BaseStream.Position = Properties.BlockDataOffset;
        GeomLookup = new VulcanLegacyBlockGeom(this);

        // force a reset of the variable stream
        BufferedVariables.Clear();
        BlockVariableIndex.Clear();

        // This counts every block variable, special ones included, so each buffered variable's
        // index and its BlockVariableIndex entry give its position in Properties.BlockVariables;
        // with variables [special, grade], grade gets index 1.
        var variableInd = 0;

        foreach (var variable in Properties.BlockVariables)
        {
            if (variable.IsSpecialVariable)
            {
                ++variableInd;
                continue;
            }

            // Each stream's element type matches the stored type, and any type not listed here
            // throws NotSupportedException.
            IndexedVariable iv = variable.Type switch
            {
                VulcanDataType.Double => new BufferVariable<double>(Properties.NumBlocks, this.CreateVarStream<double>(variable), variableInd, variable.ColumnName),
                VulcanDataType.Float => new BufferVariable<float>(Properties.NumBlocks, this.CreateVarStream<float>(variable), variableInd, variable.ColumnName),
                VulcanDataType.Longlong => new BufferVariable<Int64>(Properties.NumBlocks, this.CreateVarStream<Int64>(variable), variableInd, variable.ColumnName),
                VulcanDataType.Int => new BufferVariable<Int32>(Properties.NumBlocks, this.CreateVarStream<Int32>(variable), variableInd, variable.ColumnName),
                VulcanDataType.Short => new BufferVariable<Int16>(Properties.NumBlocks, this.CreateVarStream<Int16>(variable), variableInd, variable.ColumnName),
                VulcanDataType.Byte => new BufferVariable<Byte>(Properties.NumBlocks, this.CreateVarStream<Byte>(variable), variableInd, variable.ColumnName),
                VulcanDataType.NamedByte => new NamedBufferVariable<Byte>(Properties.NumBlocks, this.CreateVarStream<Byte>(variable), variable.Strings, variableInd, variable.ColumnName),
                VulcanDataType.NamedShort => new NamedBufferVariable<Int16>(Properties.NumBlocks, this.CreateVarStream<Int16>(variable), variable.Strings, variableInd, variable.ColumnName),
                VulcanDataType.NamedInt => new NamedBufferVariable<Int32>(Properties.NumBlocks, this.CreateVarStream<Int32>(variable), variable.Strings, variableInd, variable.ColumnName),
                _ => throw new NotSupportedException()
            };

            BlockVariableIndex.Add(variable.ColumnName, variableInd);
            BufferedVariables.Add(iv);
            ++variableInd;
        }
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override Boolean ReadBlock(Int64 recordID, IColumnReader columnReader, out BlockRecord br)
    {
        // Record IDs run from 0 to NumBlocks - 1; an ID at or past the end returns false with a
        // default record.
        if (recordID >= Properties.NumBlocks)
        {
            br = default;
            return false;
        }

        var geom = GeomLookup.GetBlockGeometry((UInt64)recordID);
        br = new BlockRecord(
            new Vertex3D(geom.CentroidX, geom.CentroidY, geom.CentroidZ),
            geom.LengthX, geom.LengthY, geom.LengthZ,
            Properties.Orientation.X, Properties.Orientation.Y, Properties.Orientation.Z);

        // Values come from NextRow, not from recordID, so each call moves every variable one row
        // forward whatever ID is asked for.
        foreach (var iv in BufferedVariables)
        {
            switch (iv)
            {
                case IBufferVariable<Double> dv:
                    columnReader.ReadDouble(iv.Index, dv.NextRow());
                    break;
                case IBufferVariable<String> sv:
                    columnReader.ReadString(iv.Index, sv.NextRow());
                    break;
                // A buffered variable that is neither a double nor a string buffer throws here.
                default:
                    throw new NotSupportedException();
            }
        }

        return true;
    }

    /// <summary>
    /// This builds the stream for one variable from its Default and Global texts, parsed with the
    /// invariant culture. Global falls back to Default, and Default falls back to zero. Both are
    /// then converted to T1, and Convert.ChangeType throws OverflowException if a value does not
    /// fit.
    /// </summary>
    internal VulcanBmfStream<T1> CreateVarStream<T1>(VulcanBlockVariable geomVar)
    {
        switch (geomVar.Type)
        {
            case VulcanDataType.Double:
            case VulcanDataType.Float:
                {
                    // Thousands separators are allowed, so a Default of "1,250.5" parses to
                    // 1250.5, and a Global that fails to parse then also becomes 1250.5.
                    var def = Double.TryParse(geomVar.Default, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var defDoubleValue) ? defDoubleValue : 0.0;
                    var glb = Double.TryParse(geomVar.Global, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var glbDoubleValue) ? glbDoubleValue : def;
                    return new VulcanBmfStream<T1>(
                        this,
                        (Int64)geomVar.Location,
                        (T1)Convert.ChangeType(def, typeof(T1)),
                        (T1)Convert.ChangeType(glb, typeof(T1)),
                        geomVar.IsSpecialVariable,
                        Properties.NumBlocks);
                }

            case VulcanDataType.Longlong:
            case VulcanDataType.Int:
            case VulcanDataType.Short:
            case VulcanDataType.Byte:
                {
                    // Integer types are parsed as decimal, and ChangeType then rounds a fractional
                    // value to the nearest integer with ties to even, so "2.5" becomes 2.
                    var def = Decimal.TryParse(geomVar.Default, NumberStyles.Number, CultureInfo.InvariantCulture, out var defDecValue) ? defDecValue : Decimal.Zero;
                    var glb = Decimal.TryParse(geomVar.Global, NumberStyles.Number, CultureInfo.InvariantCulture, out var glbDecValue) ? glbDecValue : def;

                    return new VulcanBmfStream<T1>(
                        this,
                        (Int64)geomVar.Location,
                        (T1)Convert.ChangeType(def, typeof(T1)),
                        (T1)Convert.ChangeType(glb, typeof(T1)),
                        geomVar.IsSpecialVariable,
                        Properties.NumBlocks);
                }

            case VulcanDataType.NamedByte:
            case VulcanDataType.NamedShort:
            case VulcanDataType.NamedInt:
                {
                    // Named types store an index into Strings. With Strings [ore, waste], a
                    // Default of "x" and a Global of "waste", def takes glb's value of 1; if
                    // neither text is found, both become 0.
                    var def = geomVar.Strings.IndexOf(geomVar.Default);
                    var glb = geomVar.Strings.IndexOf(geomVar.Global ?? geomVar.Default);

                    // A default that is none of the strings replaces no stored value.
                    if (def == -1)
                        def = Math.Max(glb, 0);
                    if (glb == -1)
                        glb = def;

                    return new VulcanBmfStream<T1>(
                        this,
                        (Int64)geomVar.Location, 
                        (T1)Convert.ChangeType(def, typeof(T1)),
                        (T1)Convert.ChangeType(glb, typeof(T1)),
                        geomVar.IsSpecialVariable,
                        Properties.NumBlocks);
                }

            default: throw new NotSupportedException();
        }
    }
}
