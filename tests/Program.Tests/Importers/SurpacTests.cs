using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Lanbedex.Importers.Surpac.BlockModel;
using Xunit;

namespace Program.Tests.Importers;

public class SurpacTests
{
    static readonly SurpacBlockProviderSettings Settings = new();

    // grade (double), rock (string), au2 = grade * 2 (calculated).
    static Bin Attributes(Bin b) => b.I(3)
        .S("grade").I(0).I(2).I(2).D(-1).S("Grade g/t")
        .S("rock").I(0).I(0).I(3).S("Waste").S("Rock type")
        .S("au2").I(1).I(0).S("GRADE*2");

    [Fact]
    public void Version3ReadsOctantBlocksStringsAndCalculatedColumns()
    {
        var b = new Bin().S("### Block Model ###\nVersion 3.0\n").S("model").S("desc").I(0).I(1).D(100, 200, 300, 10, 10, 10);
        // A 5-unit child in the upper X half of the 10-unit cell at origin 100 centres at 107.5.
        Attributes(b)
            .I(0x41).D(1.5).I(-1).S("Ore")   // X half; new string 1
            .I(0x31).D(2.0).I(1)             // Y and Z halves; string 1 again
            .I(0x01).D(3.0).I(0);            // first octant; default string
        using var p = new SurpacBlockProvider(Settings, b.Save("m3.mdl"));
        Assert.True(p.Open());
        Assert.Equal(new[] { "grade", "rock", "au2" }, p.GetColumns().Select(c => c.ColumnName));
        var blocks = Cols.ReadAll(p);
        Assert.Equal(3, blocks.Count);
        Assert.Equal((107.5, 202.5, 302.5), Cols.At(blocks[0].B));
        Assert.Equal((102.5, 207.5, 307.5), Cols.At(blocks[1].B));
        Assert.Equal((5.0, 5.0, 5.0), Cols.Size(blocks[1].B));
        // Text reads in lower case ("Ore" becomes "ore"), and au2 is grade * 2.
        Assert.Equal(new object[] { 1.5, "ore", 3.0 }, blocks[0].V);
        Assert.Equal(new object[] { 2.0, "ore", 4.0 }, blocks[1].V);
        Assert.Equal(new object[] { 3.0, "waste", 6.0 }, blocks[2].V);

        Assert.True(p.Open());   // reading starts again
        Assert.Equal(3, Cols.ReadAll(p).Count);
        // Blocks can only be read in sequence.
        Assert.Throws<NotSupportedException>(() => p.LoadBlock(0, new Cols()));
    }

    [Fact]
    public void Version4RotatedModelTurnsCentresAboutTheOrigin()
    {
        var b = new Bin().S("### Block Model ###\nVersion 4.0\nRotated\n").S("model").S("desc")
            .I(0).I(0).I(1).D(100, 200, 300, 10, 10, 10, 10, 10, 10)
            .D(0, 1, 0, 0, -1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1)   // the model's X axis along north
            .I(0);
        Attributes(b).I(0).I(0x41).D(1.5).I(0).I(0x11).D(2.5).I(0);
        using var p = new SurpacBlockProvider(Settings, new MemoryStream(b.Bytes));
        Assert.True(p.Open());
        var blocks = Cols.ReadAll(p);
        Assert.Equal(2, blocks.Count);
        // Block 0 lies (7.5, 2.5) from the origin along the model's axes and (2.5, -7.5) in world
        // coordinates.
        Assert.Equal((102.5, 192.5, 302.5), Cols.At(blocks[0].B));
        Assert.Equal((0.0, 0.0, 90.0), (blocks[0].B.RotationX, blocks[0].B.RotationY, blocks[0].B.RotationZ));
        // String index 0 reads the default, "waste".
        Assert.Equal(new object[] { 1.5, "waste", 3.0 }, blocks[0].V);
        Assert.Equal(307.5, Cols.At(blocks[1].B).Item3);
    }

    [Fact]
    public void HeaderRulesAreChecked()
    {
        var identity = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        // Builds a minimal header with the given matrix and zero attributes.
        SurpacBlockProvider Open(string head, params double[] rotation) => new(Settings,
            new MemoryStream(new Bin().S(head).S("m").S("d").I(0).I(1).D(0, 0, 0, 1, 1, 1).D(rotation).I(0).Bytes));
        // Without the magic line, the constructor throws.
        Assert.Throws<Exception>(() => Open("no model here\nVersion 3.0"));
        Assert.Throws<InvalidEnumArgumentException>(() => Open("### Block Model ###\nVersion 9.0"));
        // A matrix scaled by 2 is refused.
        Assert.Throws<Exception>(() => Open("### Block Model ###\nVersion 3.0\nrotated", identity.Select(v => v * 2).ToArray()));
        // The header is cut off after the name, the description and one int.
        Assert.Throws<Exception>(() => new SurpacBlockProvider(Settings, new MemoryStream(new Bin().S("### Block Model ###\nVersion 3.0").S("m").S("d").I(0).Bytes)));
        // Lower-case "rotated" with an identity matrix opens a model that has no blocks.
        using var empty = Open("### Block Model ###\nVersion 3.0\nrotated", identity);
        Assert.True(empty.Open());
        Assert.False(empty.LoadNextBlock(new Cols()));
    }
}
