using System;
using System.IO;
using System.Linq;
using System.Text;
using Lanbedex.Importers.Datamine.BlockModel;
using Lanbedex.Importers.Datamine.BlockModel.Rotation;
using Xunit;

namespace Program.Tests.Importers
{
    public class DatamineTests
    {
        // A column: name, position in the record (0 = implicit, its value the default) and default.
        record Col(string Name, int Pos, object Default);

        static readonly Col[] Grid =
        {
            new("XC", 1, 0.0), new("YC", 2, 0.0), new("ZC", 3, 0.0), new("AU", 4, -1.0), new("ROCK", 5, "NONE"), new("IJK", 6, 0.0),
            new("XINC", 0, 5.0), new("YINC", 0, 5.0), new("ZINC", 0, 5.0), new("XMORIG", 0, 100.0), new("YMORIG", 0, 200.0),
            new("ZMORIG", 0, 300.0), new("NX", 0, 2.0), new("NY", 0, 1.0), new("NZ", 0, 1.0),
        };
        static readonly Col[] Rotation =
        {
            new("X0", 0, 1000.0), new("Y0", 0, 2000.0), new("Z0", 0, 0.0), new("ROTAXIS1", 0, 3.0), new("ANGLE1", 0, 90.0),
        };
        static readonly object[][] Blocks =
        {
            new object[] { 102.5, 202.5, 302.5, 1.5, "ORE", 0.0 },
            new object[] { 107.5, 202.5, 302.5, double.NaN, "", 1.0 },
        };

        // Page 0: description, permissions, precision check word, counts, column definitions;
        // records from page 1. A word is 4 bytes (float) or 8 (double, text in its first half).
        static byte[] Dm(bool dbl, Col[] cols, object[][] records)
        {
            int w = dbl ? 8 : 4;
            var bytes = new byte[2 * 512 * w];
            void Num(int word, double v) => (dbl ? BitConverter.GetBytes(v) : BitConverter.GetBytes((float)v)).CopyTo(bytes, word * w);
            void Text(int word, string s, int n)
            {
                s = s.PadRight(n * w);
                for (int i = 0; i < n * w; i++)
                    bytes[dbl ? (word + i % (4 * n) / 4) * 8 + i / (4 * n) * 4 + i % 4 : word * 4 + i] = (byte)s[i];
            }
            Text(4, "test model", 16);
            Num(24, dbl ? 456789 : 987654);
            Num(25, cols.Length); Num(26, 2); Num(27, records.Length);
            for (int c = 0; c < cols.Length; c++)
            {
                int at = 28 + 7 * c;
                Text(at, cols[c].Name, 2);
                Text(at + 2, cols[c].Default is string ? "A" : "N", 1);
                Num(at + 3, cols[c].Pos); Num(at + 4, 1); Text(at + 5, "", 1);
                if (cols[c].Default is string s) Text(at + 6, s, 1); else Num(at + 6, (double)cols[c].Default);
            }
            int wpr = cols.Count(c => c.Pos > 0);
            for (int r = 0; r < records.Length; r++)
                foreach (var c in cols.Where(c => c.Pos > 0))
                {
                    var v = c.Pos <= records[r].Length ? records[r][c.Pos - 1] : 0.0;
                    if (v is string s) Text(512 + r * wpr + c.Pos - 1, s, 1); else Num(512 + r * wpr + c.Pos - 1, (double)v);
                }
            return bytes;
        }

        static (double, double, double) Round(Lanbedex.Importers.Common.Geometry.Vertex3D v) => (Math.Round(v.X, 6), Math.Round(v.Y, 6), Math.Round(v.Z, 6));

        [Fact]
        public void SinglePrecisionReadsRecordsSequentiallyAndById()
        {
            using var p = new DatamineBlockProvider(new DatamineBlockProviderSettings(), new Bin().Raw(Dm(false, Grid, Blocks)).Save("m.dm"));
            Assert.True(p.Open());
            Assert.True(p.Validate(out _));
            Assert.Equal(2, p.BlockCount);
            Assert.True(p.Properties.ImplicitBlockSize);
            var blocks = Cols.ReadAll(p);
            Assert.Equal(2, blocks.Count);
            Assert.Equal((102.5, 202.5, 302.5), Round(blocks[0].B.Centroid));
            Assert.Equal((5.0, 5.0, 5.0), (blocks[0].B.Width, blocks[0].B.Depth, blocks[0].B.Height));
            var names = p.GetColumns().Select(c => c.ColumnName).ToList();
            Assert.Equal(1.5, blocks[0].V[names.IndexOf("AU")]);
            Assert.Equal("ORE", blocks[0].V[names.IndexOf("ROCK")]);
            Assert.Equal("NONE", blocks[1].V[names.IndexOf("ROCK")]);   // blank text reads as the default
            Assert.Equal(5.0, blocks[1].V[names.IndexOf("XINC")]);

            var one = new Cols();
            Assert.True(p.LoadBlock(1, one));
            Assert.Equal(107.5, p.CurrentBlock.Centroid.X);
            Assert.Equal(1.0, one.V[names.IndexOf("IJK")]);
            Assert.False(p.LoadBlock(2, one));
            Assert.False(p.LoadBlock(-1, one));
        }

        [Fact]
        public void DoublePrecisionWithImplicitAndPrototypeRotation()
        {
            using var implicitModel = new DatamineBlockProvider(new DatamineBlockProviderSettings(new ImplicitRotationProvider()),
                new MemoryStream(Dm(true, Grid.Concat(Rotation).ToArray(), Blocks)));
            var proto = new ProtoRotationProvider(new MemoryStream(Dm(true, Rotation.Concat(Grid.Where(c => c.Name.EndsWith("MORIG") || c.Name == "XC")).ToArray(), new object[0][])));
            using var protoModel = new DatamineBlockProvider(new DatamineBlockProviderSettings(proto), new MemoryStream(Dm(true, Grid, Blocks)));
            foreach (var p in new[] { implicitModel, protoModel })
            {
                Assert.True(p.Open());
                var blocks = Cols.ReadAll(p);
                Assert.Equal(2, blocks.Count);
                // 90 degrees about Z, turning the model's X axis to south, about the model origin, then moved to X0/Y0/Z0.
                Assert.Equal((1002.5, 1997.5, 2.5), Round(blocks[0].B.Centroid));
                Assert.Equal((1002.5, 1992.5, 2.5), Round(blocks[1].B.Centroid));
                Assert.Equal(Math.PI / 2, blocks[0].B.RotationZ, 9);
                var names = p.GetColumns().Select(c => c.ColumnName).ToList();
                Assert.Equal("ORE", blocks[0].V[names.IndexOf("ROCK")]);
                Assert.Equal(-1.0, blocks[1].V[names.IndexOf("AU")]);   // NaN reads as the default
            }
            proto.Dispose();
        }

        [Fact]
        public void FileRulesAreChecked()
        {
            var noNx = Grid.Where(c => c.Name != "NX" && c.Name != "IJK").ToArray();
            using var p = new DatamineBlockProvider(new DatamineBlockProviderSettings(), new MemoryStream(Dm(false, noNx, Blocks)));
            Assert.False(p.Open());
            Assert.False(p.Validate(out var errors));
            Assert.Equal("Missing required field(s): ijk, nx", Assert.Single(errors));

            var s = new DatamineBlockProviderSettings();
            var unknown = Dm(false, Grid, Blocks);
            unknown[96] = 1;
            Assert.Throws<Exception>(() => new DatamineBlockProvider(s, new MemoryStream(unknown)));
            var outside = Grid.Select(c => c.Name == "IJK" ? c with { Pos = 9 } : c).ToArray();
            Assert.Throws<Exception>(() => new DatamineBlockProvider(s, new MemoryStream(Dm(false, outside, Blocks))));
        }
    }
}
