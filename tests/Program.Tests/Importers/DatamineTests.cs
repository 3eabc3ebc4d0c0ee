using System;
using System.IO;
using System.Linq;
using Lanbedex.Importers.Datamine.BlockModel;
using Lanbedex.Importers.Datamine.BlockModel.Rotation;
using Xunit;

namespace Program.Tests.Importers;

public class DatamineTests
{
    // A column: name, word in the record (0 = implicit: its value is the default) and default.
    record Col(string Name, int Pos, object Default);

    static readonly Col[] Grid =
    {
        new("XC", 1, 0.0), new("YC", 2, 0.0), new("ZC", 3, 0.0), new("AU", 4, -1.0), new("ROCK", 5, "NONE"), new("IJK", 6, 0.0),
        new("XINC", 0, 5.0), new("YINC", 0, 5.0), new("ZINC", 0, 5.0), new("XMORIG", 0, 100.0), new("YMORIG", 0, 200.0),
        new("ZMORIG", 0, 300.0), new("NX", 0, 2.0), new("NY", 0, 1.0), new("NZ", 0, 1.0),
    };
    static readonly Col[] Rotation =
        { new("X0", 0, 1000.0), new("Y0", 0, 2000.0), new("Z0", 0, 0.0), new("ROTAXIS1", 0, 3.0), new("ANGLE1", 0, 90.0) };
    static readonly object[][] Blocks =
        { new object[] { 102.5, 202.5, 302.5, 1.5, "ORE", 0.0 }, new object[] { 107.5, 202.5, 302.5, double.NaN, "", 1.0 } };

    // Page 0: description, precision check word, counts, 7-word column definitions (68 from word
    // 28, then 72 per page from word 0); records from the next page. A word is 4 bytes (float) or
    // 8 (double, text in the first halves).
    static byte[] Dm(bool dbl, Col[] cols, object[][] records)
    {
        // Word where column c's 7-word definition starts. Page 0 holds 68 definitions (28 + 68 * 7
        // = 504 of 512 words), then each page holds 72: c = 68 gives 512, c = 69 gives 519.
        int Def(int c) => c < 68 ? 28 + 7 * c : 512 * (1 + (c - 68) / 72) + (c - 68) % 72 * 7;
        // wpr counts only the columns stored in the record. data is the first word of the page
        // after the last definition: 512 for the 15 grid columns, 1024 for 70.
        int w = dbl ? 8 : 4, wpr = cols.Count(c => c.Pos > 0), data = (Def(cols.Length - 1) / 512 + 1) * 512;
        // Only one page of records follows, so records * wpr must stay within 512 words.
        var bytes = new byte[(data + 512) * w];
        // In double files, text fills the first 4 bytes of each of its n words and the padding
        // goes to their second halves. Single files write n * 4 characters in a row.
        void Put(int word, object v, int n = 1)
        {
            if (v is double d)
                (dbl ? BitConverter.GetBytes(d) : BitConverter.GetBytes((float)d)).CopyTo(bytes, word * w);
            else
                for (int i = 0; i < n * w; i++)
                    bytes[dbl ? (word + i % (4 * n) / 4) * 8 + i / (4 * n) * 4 + i % 4 : word * 4 + i] = (byte)((string)v).PadRight(n * w)[i];
        }
        Put(4, "test model", 16);
        // The check word differs between single and double precision files.
        Put(24, dbl ? 456789.0 : 987654.0);
        // Word 26 is one more than the page the records start on: 2 when they start on page 1.
        Put(25, (double)cols.Length); Put(26, data / 512 + 1.0); Put(27, (double)records.Length);
        for (int c = 0; c < cols.Length; c++)
        {
            int at = Def(c);
            Put(at, cols[c].Name, 2); Put(at + 2, cols[c].Default is string ? "A" : "N");
            // Definition words: name (2), type A or N, record position, 1, blank, default.
            Put(at + 3, (double)cols[c].Pos); Put(at + 4, 1.0); Put(at + 5, ""); Put(at + 6, cols[c].Default);
            for (int r = 0; r < records.Length && cols[c].Pos > 0; r++)
                Put(data + r * wpr + cols[c].Pos - 1, cols[c].Pos <= records[r].Length ? records[r][cols[c].Pos - 1] : 0.0);
        }
        return bytes;
    }

    [Fact]
    public void SinglePrecisionReadsRecordsSequentiallyAndById()
    {
        using var p = new DatamineBlockProvider(new DatamineBlockProviderSettings(), new Bin().Raw(Dm(false, Grid, Blocks)).Save("m.dm"));
        Assert.True(p.Open());
        Assert.True(p.Validate(out _));
        Assert.Equal(2, p.BlockCount);
        var blocks = Cols.ReadAll(p);
        Assert.Equal(2, blocks.Count);
        Assert.Equal((102.5, 202.5, 302.5), Cols.At(blocks[0].B));
        Assert.Equal((5.0, 5.0, 5.0), Cols.Size(blocks[0].B));
        // Implicit columns come first, then the record's words.
        Assert.Equal(new object[] { 5.0, 5.0, 5.0, 100.0, 200.0, 300.0, 2.0, 1.0, 1.0, 102.5, 202.5, 302.5, 1.5, "ORE", 0.0 }, blocks[0].V);
        Assert.Equal("NONE", blocks[1].V[13]);   // blank text reads as the default

        var one = new Cols();
        Assert.True(p.LoadBlock(1, one));
        // V[14] is IJK: the nine implicit columns plus the sixth record word.
        Assert.Equal((107.5, 1.0), (p.CurrentBlock.Centroid.X, one.V[14]));
        // Ids past the end, or negative, return false instead of throwing.
        Assert.False(p.LoadBlock(2, one));
        Assert.False(p.LoadBlock(-1, one));

        // 70 columns: definitions spill onto page 1, so records start on page 2.
        var wide = Grid.Concat(Enumerable.Range(0, 55).Select(i => new Col("P" + i, 0, 0.0))).ToArray();
        using var w = new DatamineBlockProvider(new DatamineBlockProviderSettings(), new MemoryStream(Dm(false, wide, Blocks)));
        Assert.True(w.Open());
        Assert.Equal(2, w.BlockCount);
        Assert.Equal((102.5, 202.5, 302.5), Cols.At(Cols.ReadAll(w)[0].B));
    }

    [Fact]
    public void DoublePrecisionWithImplicitAndPrototypeRotation()
    {
        using var implicitModel = new DatamineBlockProvider(new DatamineBlockProviderSettings(new ImplicitRotationProvider()),
            new MemoryStream(Dm(true, Grid.Concat(Rotation).ToArray(), Blocks)));
        // The prototype file has no records. It supplies the rotation columns, the model origin
        // columns and XC.
        using var proto = new ProtoRotationProvider(new MemoryStream(Dm(true, Rotation.Concat(Grid.Where(c => c.Name.EndsWith("MORIG") || c.Name == "XC")).ToArray(), [])));
        using var protoModel = new DatamineBlockProvider(new DatamineBlockProviderSettings(proto), new MemoryStream(Dm(true, Grid, Blocks)));
        foreach (var p in new[] { implicitModel, protoModel })
        {
            Assert.True(p.Open());
            var blocks = Cols.ReadAll(p);
            // 90 degrees about Z (the model's X axis to south) about the model origin, which moves to X0, Y0, Z0.
            Assert.Equal((1002.5, 1997.5, 2.5), Cols.At(blocks[0].B));
            // Block 1 lies 7.5 along model X and 2.5 along Y from the origin, so it lands 7.5
            // south and 2.5 east of (1000, 2000).
            Assert.Equal((1002.5, 1992.5, 2.5), Cols.At(blocks[1].B));
            // Rotation is in radians here.
            Assert.Equal(Math.PI / 2, blocks[0].B.RotationZ, 9);
            // Columns are looked up by name because the implicit model also carries the five
            // rotation columns, so its indices differ.
            var names = p.GetColumns().Select(c => c.ColumnName).ToList();
            Assert.Equal("ORE", blocks[0].V[names.IndexOf("ROCK")]);
            Assert.Equal(-1.0, blocks[1].V[names.IndexOf("AU")]);   // NaN reads as the default
        }
    }

    [Fact]
    public void FileRulesAreChecked()
    {
        var s = new DatamineBlockProviderSettings();
        using var p = new DatamineBlockProvider(s, new MemoryStream(Dm(false, Grid.Where(c => c.Name != "NX" && c.Name != "IJK").ToArray(), Blocks)));
        Assert.False(p.Open());
        Assert.False(p.Validate(out var errors));
        // Open returns false rather than throwing, and Validate lists every missing field in one
        // message.
        Assert.Equal("Missing required field(s): ijk, nx", Assert.Single(errors));

        var unknown = Dm(false, Grid, Blocks);
        // In a single-precision file, byte 96 is word 24, the check word. An unknown value there
        // makes the constructor throw.
        unknown[96] = 1;
        Assert.Throws<Exception>(() => new DatamineBlockProvider(s, new MemoryStream(unknown)));
        // IJK claims word 9 of a 6-word record.
        var outside = Grid.Select(c => c.Name == "IJK" ? c with { Pos = 9 } : c).ToArray();
        Assert.Throws<Exception>(() => new DatamineBlockProvider(s, new MemoryStream(Dm(false, outside, Blocks))));
    }
}
