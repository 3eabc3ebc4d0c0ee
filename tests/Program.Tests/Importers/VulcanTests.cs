/*
 * VulcanBlockProvider tests build block model bytes with Bin, then check the column order, block
 * count, centres, sizes and values read back, and the exceptions raised for bad input. V10 writes
 * a version 10 file whose variable offset, schema id and string count can be pushed out of range.
 * Legacy writes the paged format from Page blocks, with a corrupt flag and a replaceable rock
 * default. Each reading test calls Open, then drains the blocks through Cols.ReadAll.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Lanbedex.Importers.Vulcan.BlockModel;
using Lanbedex.Importers.Vulcan.Common;
using Xunit;

namespace Program.Tests.Importers;

public class VulcanTests
{
    /// <summary>
    /// These are shared default settings; the corrupt-check case builds its own with DoCorruptCheck
    /// set, because reading the same bytes with these defaults is expected to succeed.
    /// </summary>
    static readonly VulcanBlockProviderSettings Settings = new();

    // Version 10: a 280-byte header, two records of 12 + 14 bytes, then the root section with
    // 536-byte variables, a 440-byte schema (4x4x4 cells of 5) and a string table.
    static byte[] V10(int nOffset = 10, int schemaId = 0, int stringCount = 2)
    {
        // The first word, 0x118, is 280, the header size, and Z(280 - 24) pads past the 24 bytes
        // already written. The long, 280 + 2 * 26 = 332, lands just past the two 26-byte records,
        // where the root section starts. Each record's 14 data bytes hold a double at 0, a short
        // at 8 and an int at 10.
        var b = new Bin().I(0x118).I(0).Z(8).L(280 + 2 * 26).Z(280 - 24)
            .I(0).I(0).Z(1).Raw(new byte[] { 0, 0, 0 }).D(1.5).H(1).I(7)                      // cell (0,0,0)
            .I(5).I(6).Z(1).Raw(new byte[] { (byte)schemaId, 0, 0 }).D(2.5).H(5).I(-3)        // cells (1..2,1,0)
            .I(2).I(3).I(1).I(1).D(1000, 2000, 300).Z(8).D(0, 0, 0).Z(8).Z(268)
            .Text("2024-01-02 03:04:05", 80).Text("2024-01-03 03:04:05", 80);
        // Each variable takes 4 + 4 + 80 + 255 + 80 + 1 + 4 + 4 + 4 + 100 = 536 bytes. Offsets 0,
        // 8 and 10 match the record data, so an nOffset far past 14 has to be rejected.
        foreach (var (type, name, table, offset, size) in new[] { (2, "n", -1, nOffset, 4), (1, "au", -1, 0, 8), (4, "rock", 0, 8, 2) })
            b.Z(4).I(type).Text(name, 80).Z(255).Text("0", 80).Z(1).I(table).I(offset).I(size).Z(100);
        // Only two strings follow, so a stringCount above two overruns the data. A rock value of 1
        // reads as "waste", and 5, past the table, reads as "5 <no translation>".
        return b.Z(4).Raw(new byte[] { 1, 1 }).Z(262).D(0, 0, 0).Z(8).D(20, 20, 20).Z(8).D(4, 4, 4).Z(8).D(5, 5, 5).Z(8).D(5, 5, 5).Z(8)
            .I(4).I(4).I(4).Z(4).I(stringCount).Z(4).Text("ore", 80).Text("waste", 80).Bytes;
    }

    [Fact]
    public void Version10ReadsRecordsThroughSchemaAndAzimuth()
    {
        using var f = File.OpenRead(new Bin().Raw(V10()).Save("m.bmf"));
        var p = new VulcanBlockProvider(f, Settings, false);
        Assert.Equal(2, p.BlockCount);
        Assert.Equal(new[] { "au", "rock", "n" }, p.GetColumns().Select(c => c.ColumnName));
        Assert.True(p.Open());
        var blocks = Cols.ReadAll(p);
        Assert.Equal(2, blocks.Count);
        // Azimuth 0 turns the model's X axis onto north.
        Assert.Equal((997.5, 2002.5, 302.5), Cols.At(blocks[0].B));
        Assert.Equal((992.5, 2010.0, 302.5), Cols.At(blocks[1].B));
        Assert.Equal((10.0, 5.0, 5.0), Cols.Size(blocks[1].B));
        Assert.Equal(new object[] { 1.5, "waste", 7.0 }, blocks[0].V);
        Assert.Equal(new object[] { 2.5, "5 <no translation>", -3.0 }, blocks[1].V);
        Assert.Throws<NotSupportedException>(() => p.LoadBlock(0, new Cols()));
    }

    [Fact]
    public void Version10RejectsBadLayoutsAndTruncation()
    {
        Assert.Throws<InvalidDataException>(() => new VulcanBlockProvider(new MemoryStream(V10(nOffset: 1 << 20)), Settings));
        Assert.Throws<InvalidDataException>(() => new VulcanBlockProvider(new MemoryStream(V10(stringCount: 1000)), Settings));
        // Only the second record names schema 3, so the first block reads and the second fails.
        var bad = new VulcanBlockProvider(new MemoryStream(V10(schemaId: 3)), Settings);
        bad.Open();
        Assert.True(bad.LoadNextBlock(new Cols()));
        Assert.Throws<InvalidDataException>(() => bad.LoadNextBlock(new Cols()));
        Assert.Throws<NotSupportedException>(() => new VulcanBlockProvider(new MemoryStream(new byte[16]), Settings));
    }

    /// <summary>
    /// Bytes 2 and 3 hold the length low byte first, so 300 gives 44 and 1; the data starts at byte
    /// 8.
    /// </summary>
    static byte[] Page(byte depth, byte type, int length, byte[] data)
    {
        var p = new byte[2056];
        (p[0], p[1], p[2], p[3]) = (depth, type, (byte)length, (byte)(length >> 8));
        data.CopyTo(p, 8);
        return p;
    }

    // Legacy: a 32-byte header, then 2056-byte pages: the definition text, a tree node over
    // the au page, the au page and the rock page.
    static byte[] Legacy(byte corruptFlag = 0, string rockDefaults = "default='ore'")
    {
        var json = "{dim_x=2, dim_y=1, dim_z=1, lower_x=0, lower_y=0, lower_z=0, upper_x=20, upper_y=10, upper_z=10,"
            + " orientation_1=0, orientation_2=0, orientation_3=90, origin_x=100, origin_y=200, origin_z=300,"
            + " voxel_length_x=1, voxel_length_y=1, voxel_length_z=1,"
            + " var0={name='au', type='double', location=2088, default='-99', global='0'},"
            + " var1={name='rock', type='namedbyte', location=6200, " + rockDefaults + ", string_0='ore', string_1='waste'}}";
        // The header is 20 + 1 + 3 + 8 = 32 bytes, so pages start at 32, 2088, 4144 and 6200. Au's
        // location, 2088, is the tree node, whose long points on to the au page at 4144; rock's
        // location, 6200, is its own page.
        return new Bin(false).Text("TBMS2.0", 20).Raw(new[] { corruptFlag }).Z(3).L(32)
            .Raw(Page(0, 2, json.Length, Encoding.ASCII.GetBytes(json)))
            .Raw(Page(1, 1, 8, BitConverter.GetBytes(4144L)))
            .Raw(Page(0, 3, 16, new Bin(false).D(1.25, -99).Bytes))
            .Raw(Page(0, 9, 2, new byte[] { 1, 0 })).Bytes;
    }

    [Fact]
    public void LegacyPagedFormatReadsRegularGridAndVariables()
    {
        var p = new VulcanBlockProvider(new Bin().Raw(Legacy()).Save("legacy.bmf"), Settings);
        Assert.Equal(2, p.BlockCount);
        Assert.True(p.Open());
        var blocks = Cols.ReadAll(p);
        Assert.Equal((105.0, 205.0, 305.0), Cols.At(blocks[0].B));
        Assert.Equal((115.0, 205.0, 305.0), Cols.At(blocks[1].B));
        Assert.Equal((10.0, 10.0, 10.0), Cols.Size(blocks[1].B));
        Assert.Equal(new object[] { 1.25, "waste" }, blocks[0].V);
        Assert.Equal(new object[] { 0.0, "ore" }, blocks[1].V);   // the stored default reads as the global value
        p.Dispose();

        // With the corrupt flag set, the provider throws only when DoCorruptCheck is on.
        Assert.Throws<VulcanFileCorruptException>(() => new VulcanBlockProvider(new MemoryStream(Legacy(1)), new VulcanBlockProviderSettings { DoCorruptCheck = true }));
        Assert.Equal(2, new VulcanBlockProvider(new MemoryStream(Legacy(1)), Settings).BlockCount);

        // A default that is none of the variable's strings: stored values stay as they are.
        var noDefault = new VulcanBlockProvider(new MemoryStream(Legacy(rockDefaults: "default='none', global='waste'")), Settings);
        Assert.True(noDefault.Open());
        Assert.Equal(new[] { "waste", "ore" }, Cols.ReadAll(noDefault).Select(b => b.V[1]));
    }
}
