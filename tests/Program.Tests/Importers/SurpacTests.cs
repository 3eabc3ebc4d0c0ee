using System;
using System.IO;
using System.Linq;
using Lanbedex.Importers.Surpac.BlockModel;
using Xunit;

namespace Program.Tests.Importers
{
    public class SurpacTests
    {
        static readonly double[] Identity = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        // grade (double), rock (string), au2 = grade * 2 (calculated).
        static Bin Attributes(Bin b) => b.I(3)
            .S("grade").I(0).I(2).I(2).D(-1).S("Grade g/t")
            .S("rock").I(0).I(0).I(3).S("Waste").S("Rock type")
            .S("au2").I(1).I(0).S("GRADE*2");

        [Fact]
        public void Version3ReadsOctantBlocksStringsAndCalculatedColumns()
        {
            var b = new Bin().S("### Block Model ###\nVersion 3.0\n").S("model").S("desc")
                .I(0).I(1).D(100, 200, 300).D(10, 10, 10);
            Attributes(b)
                .U(0x41).D(1.5).I(-1).S("Ore")   // X half, new string 1
                .U(0x31).D(2.0).I(1)             // Y and Z halves, string 1 again
                .U(0x01).D(3.0).I(0);            // first octant, default string
            using var p = new SurpacBlockProvider(new SurpacBlockProviderSettings(), b.Save("m3.mdl"));
            Assert.True(p.Open());
            Assert.Equal(new[] { "grade", "rock", "au2" }, p.GetColumns().Select(c => c.ColumnName));
            var blocks = Cols.ReadAll(p);
            Assert.Equal(3, blocks.Count);
            Assert.Equal((107.5, 202.5, 302.5, 5.0), (blocks[0].B.Centroid.X, blocks[0].B.Centroid.Y, blocks[0].B.Centroid.Z, blocks[0].B.Width));
            Assert.Equal((102.5, 207.5, 307.5), (blocks[1].B.Centroid.X, blocks[1].B.Centroid.Y, blocks[1].B.Centroid.Z));
            Assert.Equal(new object[] { 1.5, "ore", 3.0 }, new[] { blocks[0].V[0], blocks[0].V[1], blocks[0].V[2] });
            Assert.Equal(new object[] { "ore", 4.0 }, new[] { blocks[1].V[1], blocks[1].V[2] });
            Assert.Equal(new object[] { "waste", 6.0 }, new[] { blocks[2].V[1], blocks[2].V[2] });

            Assert.True(p.Open());   // reading starts again from the first block
            Assert.Equal(3, Cols.ReadAll(p).Count);
            Assert.Throws<NotSupportedException>(() => p.LoadBlock(0, new Cols()));
        }

        [Fact]
        public void Version4RotatedModelTurnsCentresAboutTheOrigin()
        {
            var b = new Bin().S("### Block Model ###\nVersion 4.0\nRotated\n").S("model").S("desc")
                .I(0).I(0).I(1).D(100, 200, 300).D(10, 10, 10).D(10, 10, 10)
                .D(0, 1, 0, 0, -1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1)   // X axis along north
                .I(0);
            Attributes(b).I(0)
                .U(0x41).D(1.5).I(0)
                .U(0x11).D(2.5).I(0);
            using var p = new SurpacBlockProvider(new SurpacBlockProviderSettings(), new MemoryStream(b.Bytes));
            Assert.True(p.Open());
            var blocks = Cols.ReadAll(p);
            Assert.Equal(2, blocks.Count);
            var r = blocks[0].B;
            Assert.Equal((102.5, 192.5, 302.5), (Math.Round(r.Centroid.X, 9), Math.Round(r.Centroid.Y, 9), Math.Round(r.Centroid.Z, 9)));
            Assert.Equal((0.0, 0.0, 90.0), (r.RotationX, r.RotationY, r.RotationZ));
            Assert.Equal((5.0, 5.0, 5.0), (r.Width, r.Depth, r.Height));
            Assert.Equal(3.0, blocks[0].V[2]);
            Assert.Equal(307.5, blocks[1].B.Centroid.Z, 9);
        }

        [Fact]
        public void HeaderRulesAreChecked()
        {
            Stream File(string head, params double[] rotation) =>
                new MemoryStream(new Bin().S(head).S("m").S("d").I(0).I(1).D(0, 0, 0).D(1, 1, 1).D(rotation).I(0).Bytes);
            var s = new SurpacBlockProviderSettings();
            Assert.Throws<Exception>(() => new SurpacBlockProvider(s, File("no model here\nVersion 3.0")));
            Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => new SurpacBlockProvider(s, File("### Block Model ###\nVersion 9.0")));
            var bad = (double[])Identity.Clone();
            bad[15] = 2;
            Assert.Throws<Exception>(() => new SurpacBlockProvider(s, File("### Block Model ###\nVersion 3.0\nrotated", bad)));
            Assert.Throws<Exception>(() => new SurpacBlockProvider(s, new MemoryStream(new Bin().S("### Block Model ###\nVersion 3.0").S("m").S("d").I(0).Bytes)));
            using var ok = new SurpacBlockProvider(s, File("### Block Model ###\nVersion 3.0\nrotated", Identity));
            Assert.True(ok.Open());
            Assert.False(ok.LoadNextBlock(new Cols()));
        }
    }
}
