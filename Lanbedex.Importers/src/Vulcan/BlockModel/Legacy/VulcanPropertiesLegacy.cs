/*
 * Reads a legacy BMF header. It seeks to a fixed offset, reads eight flag bytes and optionally
 * rejects files marked corrupt. Next comes a 64-bit offset to the definition record, which is read
 * through a VulcanBmfStream and decoded as text. The text is turned into JSON and parsed into the
 * model properties, and the stream position afterwards becomes BlockDataOffset. The geometry
 * builder later uses Irregular, the bounds, dims, voxel sizes, orientation and origin parsed here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Vulcan.Common;
using Newtonsoft.Json.Linq;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy;

internal class VulcanPropertiesLegacy : VulcanPropertiesBase<VulcanLegacyVariable>
{
    internal VulcanPropertiesLegacy(VulcanLegacyReader reader, bool doCorruptionCheck = false)
    {
        // Per the spec, metadata header starts at 16-33 bytes, first 8 is capacities and the last 9 is flags and other metadata.
        reader.BaseStream.Seek(16, SeekOrigin.Begin);

        var buf = new Byte[8];
        // After the eight flag bytes the stream sits at byte 24, where the record offset is read
        // next.
        reader.BaseStream.Read(buf, 0, 8);

        // check for data corruption via flags - flag[4] indicates "file was corrupted when writing"
        if (doCorruptionCheck && buf[4] != 0)
            throw new VulcanFileCorruptException("BMF corrupt flag set. File is potentially corrupted.");

        var recOffset = 0L;
        // BinaryReader reads the UInt64 little-endian; leaveOpen true keeps reader.BaseStream
        // usable after the using block disposes it.
        using (var br = new BinaryReader(reader.BaseStream, Encoding.Default, true))
            recOffset = (long)br.ReadUInt64();

        var bmfStream = new VulcanBmfStream<byte>(reader, recOffset, 32, 32, true, 0);
        var record = new byte[bmfStream.GetLength()];
        bmfStream.Read(record, record.Length);

        // The record bytes are decoded with Encoding.Default.
        var jsonString = Encoding.Default.GetString(record);
        ParseDefinition(jsonString!);

        // Taken from wherever the base stream's position is after the record read.
        BlockDataOffset = reader.BaseStream.Position;
    }

    // from Vulcan User Manual
    private string[] _dateFormats = ["ddd MMM d H:m:s yyyy", "ddd MMM  d H:m:s yyyy", "ddd MMM dd H:m:s yyyy"];

    private void ParseDefinition(String jsonString)
    {
        // The header separates keys and values with '=', so swapping it for ':' lets JObject parse
        // it; every '=' in the text is replaced.
        jsonString = jsonString.Replace('=', ':');

        var json = JObject.Parse(jsonString);

        // Missing or unparseable dates fall back to the current time, here and inside
        // ParseVulcanDateTime.
        Created = json.TryConvertValue("created", ParseVulcanDateTime, out var created) ? created : DateTime.Now;
        Modified = json.TryConvertValue("modified", ParseVulcanDateTime, out var modified) ? modified : DateTime.Now;
        Description = json.TryConvertValue<String>("description", Convert.ToString, out var description) ? description : null;
        HistorySource = json.TryConvertValue<String>("history_source", Convert.ToString, out var historySource) ? historySource : null;
        Indexed = json.TryConvertValue("is_indexed", Convert.ToBoolean, out var indexed) && indexed;
        Irregular = json.TryConvertValue("is_irregular", Convert.ToBoolean, out var irregular) && irregular;
        NumBlocks = json.TryConvertValue("n_blocks", Convert.ToUInt64, out var numBlocks) ? (Int32)(Int64)numBlocks : 0;
        json.TryConvertValue("n_schemas", Convert.ToInt32, out _);

        // Only when all three dims are present does NumBlocks become their product, replacing
        // n_blocks, e.g. 10×20×5 gives 1000.
        if (json.TryConvertValue("dim_x", Convert.ToUInt64, out var dimX) &&
            json.TryConvertValue("dim_y", Convert.ToUInt64, out var dimY) &&
            json.TryConvertValue("dim_z", Convert.ToUInt64, out var dimZ))
        {
            DimX = (Int32)dimX;
            DimY = (Int32)dimY;
            DimZ = (Int32)dimZ;
            NumBlocks = DimX * DimY * DimZ;
        }

        // If any of the three keys is missing, the whole vertex becomes Vertex3D.Invalid. The
        // geometry builder uses Orientation.Z as the bearing.
        Lower = json.TryGetVertex("lower_x", "lower_y", "lower_z", out var vertex) ? vertex : Vertex3D.Invalid;
        Upper = json.TryGetVertex("upper_x", "upper_y", "upper_z", out vertex) ? vertex : Vertex3D.Invalid;
        Orientation = json.TryGetVertex("orientation_1", "orientation_2", "orientation_3", out vertex) ? vertex : Vertex3D.Invalid;
        Origin = json.TryGetVertex("origin_x", "origin_y", "origin_z", out vertex) ? vertex : Vertex3D.Invalid;

        if (json.TryConvertValue("voxel_dim_x", Convert.ToUInt64, out var voxelDimX) &&
            json.TryConvertValue("voxel_dim_y", Convert.ToUInt64, out var voxelDimY) &&
            json.TryConvertValue("voxel_dim_z", Convert.ToUInt64, out var voxelDimZ))
        {
            VoxelDimX = (Int32)voxelDimX;
            VoxelDimY = (Int32)voxelDimY;
            VoxelDimZ = (Int32)voxelDimZ;
        }

        // The voxel_length_* keys take precedence, and voxel_size_* is tried only when a length
        // key is missing. If neither full set exists, the sizes stay 0 and the regular geometry
        // builder produces no cells.
        if (json.TryConvertValue("voxel_length_x", Convert.ToUInt64, out var voxelSizeX) &&
            json.TryConvertValue("voxel_length_y", Convert.ToUInt64, out var voxelSizeY) &&
            json.TryConvertValue("voxel_length_z", Convert.ToUInt64, out var voxelSizeZ))
        {
            VoxelSizeX = (Int32)voxelSizeX;
            VoxelSizeY = (Int32)voxelSizeY;
            VoxelSizeZ = (Int32)voxelSizeZ;
        }
        else if (json.TryConvertValue("voxel_size_x", Convert.ToUInt64, out voxelSizeX) &&
            json.TryConvertValue("voxel_size_y", Convert.ToUInt64, out voxelSizeY) &&
            json.TryConvertValue("voxel_size_z", Convert.ToUInt64, out voxelSizeZ))
        {
            VoxelSizeX = (Int32)voxelSizeX;
            VoxelSizeY = (Int32)voxelSizeY;
            VoxelSizeZ = (Int32)voxelSizeZ;
        }

        VoxelLower = json.TryGetVertex("voxel_lower_x", "voxel_lower_y", "voxel_lower_z", out vertex) ? vertex : Vertex3D.Invalid;
        VoxelUpper = json.TryGetVertex("voxel_upper_x", "voxel_upper_y", "voxel_upper_z", out vertex) ? vertex : Vertex3D.Invalid;

        var blockSchemata = new List<VulcanBlockSchema>();
        var variables = new List<VulcanLegacyVariable>();

        // Keys beginning with "schema" become schemata; keys beginning with "special" or "var"
        // become variables, flagged special for the "special" prefix. Each such value must be a
        // JSON object or the cast throws.
        foreach (var objToken in json.Properties())
        {
            if (objToken.Name.StartsWith("schema"))
                blockSchemata.Add(new VulcanBlockSchema((JObject)objToken.Value));

            if (objToken.Name.StartsWith("special") || objToken.Name.StartsWith("var"))
                variables.Add(new VulcanLegacyVariable((JObject)objToken.Value, objToken.Name.StartsWith("special")));
        }

        Variables = variables;
    }

    /// <summary>
    /// Tries each format in _dateFormats, so a single-digit day can appear with one space, with two
    /// spaces, or as two digits; anything else yields the current time.
    /// </summary>
    private DateTime ParseVulcanDateTime(JToken token)
    {
        return DateTime.TryParseExact(
            Convert.ToString(token),
            _dateFormats,
            CultureInfo.InvariantCulture,
            DateTimeStyles.None,
            out var dt)
            ? dt
            : DateTime.Now;
    }

    public String HistorySource { get; protected set; }
    public Boolean Irregular { get; protected set; }

    public Int32 VoxelDimX { get; protected set; }
    public Int32 VoxelDimY { get; protected set; }
    public Int32 VoxelDimZ { get; protected set; }
    public Int32 VoxelSizeX { get; protected set; }
    public Int32 VoxelSizeY { get; protected set; }
    public Int32 VoxelSizeZ { get; protected set; }
    public Vertex3D VoxelLower { get; protected set; }
    public Vertex3D VoxelUpper { get; protected set; }
}
