using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lanbedex.Importers.MineSight.BlockModel;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Program.Tests.Importers;

public class MineSightTests
{
    static int SixBit(string name) => name.PadRight(5).Aggregate(0, (w, c) => (w << 6) | (c - 32));

    // PCF: description, the grid floats, 32 bytes, then 40-byte records from byte 176: a marker
    // record, the model record 24 bytes into it (naming the BMF in its spare tail; a complex model,
    // level 3, gives the words of each level's pointer table), the fields AU (low 16 bits) and CU
    // (high 16 bits) of word 1.
    static byte[] Pcf(string bmfName, int words = 1, int mask = 0xFFFF, int slab = 0, int ny = 1) => new Bin(false).Text("test model", 80)
        .F(100).F(120).F(10).F(2).F(200).F(200 + 10 * ny).F(10).F(ny).F(300).F(310).F(10).F(1).Z(48)
        .Text("INITIALIZED", 24).I(slab).I(words).I(2).I(0).I(0).I(slab > 0 ? 3 : 1).Text(bmfName, 16)
        .I(SixBit("AU")).F(0).F(10).F(0.01f).I(16 | 1 << 12).Z(12).I(mask).Z(4)
        .I(SixBit("CU")).F(0).F(10).F(0.1f).I(16 | 1 << 12).Z(12).I(unchecked((int)0xFFFF0000)).Z(4).Bytes;

    // Two blocks, one word each.
    static readonly byte[] Bmf = new Bin(false).I(152 | 12 << 16).I(0 | 22 << 16).Bytes;

    static MineSightBlockProvider Open(byte[] pcf, byte[] bmf, int cx = 2, bool sub = true, int auMax = 10, int data = 4 | 202 << 3 | (4 | 302 << 3) << 13)
    {
        var dir = Path.GetDirectoryName(Cols.TempFile("x"));
        var s = new MineSightBlockProviderSettings
        {
            FilePathPCF = Path.Combine(dir, "m10.dat"), FilePathBMF = Path.Combine(dir, "m15.dat"), FilePathSubBlock = Path.Combine(dir, "m.subblock"),
        };
        File.WriteAllBytes(s.FilePathPCF, pcf);
        File.WriteAllBytes(s.FilePathBMF, bmf);
        using var db = new SqliteConnection("Data Source=" + s.FilePathSubBlock);
        db.Open();
        var cmd = db.CreateCommand();
        // Block 0's sub-blocks 0-3 hold AU code 202, 4-7 code 302 (3-bit runs, 10-bit values).
        cmd.CommandText = "CREATE TABLE blockinfo(NX, NY, NZ, CX, CY, CZ); INSERT INTO blockinfo VALUES (2, 1, 1, $cx, 2, 2);"
            + "CREATE TABLE codeitems(Name, Idx, Min, Max, Prec); INSERT INTO codeitems VALUES ('AU ', 1, 0, $auMax, 0.01);"
            + "CREATE TABLE blocks1(Key, Data); INSERT INTO blocks1 VALUES (0, $data);";
        cmd.Parameters.AddWithValue("$cx", cx);
        cmd.Parameters.AddWithValue("$auMax", auMax);
        cmd.Parameters.AddWithValue("$data", BitConverter.GetBytes(data));
        cmd.ExecuteNonQuery();
        if (!sub) s.FilePathSubBlock = null;
        return new MineSightBlockProvider(s);
    }

    [Fact]
    public void RegularModelWithSubBlocksFromTheDatabase()
    {
        using var p = Open(Pcf("m15.dat"), Bmf);
        Assert.Equal(new[] { "AU", "CU" }, p.GetColumns().Select(c => c.ColumnName));
        Assert.Equal(2, p.BlockCount);
        Assert.True(p.Open());
        var blocks = Cols.ReadAll(p);
        Assert.Equal(9, blocks.Count);   // block 0 as 8 sub-blocks, block 1 whole
        Assert.Equal((102.5, 202.5, 307.5), Cols.At(blocks[0].B));
        Assert.Equal((5.0, 5.0, 5.0, 90.0), (blocks[0].B.Width, blocks[0].B.Depth, blocks[0].B.Height, blocks[0].B.RotationZ));
        Assert.Equal(new object[] { 2.0, 1.0 }, blocks[0].V);
        Assert.Equal((107.5, 202.5, 302.5), Cols.At(blocks[5].B));
        Assert.Equal(new object[] { 3.0, 1.0 }, blocks[5].V);
        Assert.Equal((115.0, 205.0, 305.0), Cols.At(blocks[8].B));
        Assert.Equal((10.0, 90.0), (blocks[8].B.Width, blocks[8].B.RotationZ));
        Assert.Equal(new object[] { double.NaN, 2.0 }, blocks[8].V);   // codes 0 and 1 are the null value
        Assert.Throws<NotSupportedException>(() => p.LoadBlock(0, new Cols()));

        // A constant sub-block field (minimum equals maximum) packs run counts alone.
        using var constant = Open(Pcf("m15.dat"), Bmf, auMax: 0, data: 4 | 4 << 3);
        Assert.True(constant.Open());
        var read = Task.Run(() => Cols.ReadAll(constant).Count);
        Assert.True(read.Wait(TimeSpan.FromSeconds(5)));
        Assert.Equal(9, read.Result);

        // Complex: pointer table of rows 0 (empty) and 1 (run at word 2); the run is X 0, 1 block.
        using var c = Open(Pcf("m15.dat", slab: 2, ny: 2), new Bin(false).I(0).I(2).I(1 << 16).I(152 | 12 << 16).Bytes, sub: false);
        Assert.True(c.Open());
        Assert.Equal((105.0, 215.0, 305.0), Cols.At(Assert.Single(Cols.ReadAll(c)).B));
    }

    [Fact]
    public void LayoutRulesAreChecked()
    {
        void Fails(string message, byte[] pcf, byte[] bmf, int cx = 2) => Assert.Contains(message, Assert.ThrowsAny<Exception>(() => Open(pcf, bmf, cx)).Message);
        Fails("no references", Pcf("other15.dat"), Bmf);
        Fails("Unknown block model type", Pcf("m15.dat"), Bmf[..6]);
        Fails("exceeds", Pcf("m15.dat", words: 8), Bmf);
        Fails("invalid layout", Pcf("m15.dat", mask: 0), Bmf);
        Fails("Invalid sub-block counts", Pcf("m15.dat"), Bmf, cx: 0);
    }
}
