using System;
using System.IO;
using System.Linq;
using Lanbedex.Importers.MineSight.BlockModel;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Program.Tests.Importers
{
    public class MineSightTests
    {
        static double R(object v) => Math.Round((double)v, 6);

        static int SixBit(string name) => name.PadRight(5).Aggregate(0, (w, c) => (w << 6) | (c - 32));

        // PCF: description, the grid floats, 32 bytes, then 40-byte records from byte 176: a marker
        // record, the model record 24 bytes into it (naming the BMF in its spare tail), the fields.
        static byte[] Pcf(string bmfName, int words = 1, int mask = 0xFFFF)
        {
            var b = new Bin(false).Text("test model", 80)
                .F(100).F(120).F(10).F(2).F(200).F(210).F(10).F(1).F(300).F(310).F(10).F(1).Z(16).Z(32)
                .Text("INITIALIZED", 24)
                .I(0).I(words).I(2).I(0).I(0).I(1).Text(bmfName, 16);
            b.I(SixBit("AU")).F(0).F(10).F(0.01f).U(16 | 1 << 12).Z(12).I(mask).Z(4);
            b.I(SixBit("CU")).F(0).F(10).F(0.1f).U(16 | 1 << 12).Z(12).I(unchecked((int)0xFFFF0000)).Z(4);
            return b.Bytes;
        }

        static MineSightBlockProviderSettings Files(byte[] pcf, byte[] bmf, int cx = 2, string dir = null)
        {
            dir ??= Path.GetDirectoryName(Cols.TempFile("x"));
            var s = new MineSightBlockProviderSettings
            {
                FilePathPCF = Path.Combine(dir, "m10.dat"), FilePathBMF = Path.Combine(dir, "m15.dat"),
                FilePathSubBlock = Path.Combine(dir, "m.subblock"),
            };
            File.WriteAllBytes(s.FilePathPCF, pcf);
            File.WriteAllBytes(s.FilePathBMF, bmf);
            using var db = new SqliteConnection("Data Source=" + s.FilePathSubBlock);
            db.Open();
            var cmd = db.CreateCommand();
            // Block 0: sub-blocks 0-3 hold AU code 202, 4-7 code 302 (3-bit run, 10-bit value).
            cmd.CommandText = "CREATE TABLE blockinfo(NX, NY, NZ, CX, CY, CZ); INSERT INTO blockinfo VALUES (2, 1, 1, $cx, 2, 2);"
                + "CREATE TABLE codeitems(Name, Idx, Min, Max, Prec); INSERT INTO codeitems VALUES ('AU ', 1, 0, 10, 0.01);"
                + "CREATE TABLE blocks1(Key, Data); INSERT INTO blocks1 VALUES (0, $data);";
            cmd.Parameters.AddWithValue("$cx", cx);
            cmd.Parameters.AddWithValue("$data", BitConverter.GetBytes(4 | 202 << 3 | (4 | 302 << 3) << 13));
            cmd.ExecuteNonQuery();
            return s;
        }

        // Two blocks, one word each: AU in the low 16 bits, CU in the high 16 bits.
        static readonly byte[] Bmf = new Bin(false).I(152 | 12 << 16).I(0 | 22 << 16).Bytes;

        [Fact]
        public void RegularModelWithSubBlocksFromTheDatabase()
        {
            using var p = new MineSightBlockProvider(Files(Pcf("m15.dat"), Bmf));
            Assert.Equal(new[] { "AU", "CU" }, p.GetColumns().Select(c => c.ColumnName));
            Assert.True(p.Properties.IsSubBlocked);
            Assert.Equal(2, p.BlockCount);
            Assert.True(p.Open());
            var blocks = Cols.ReadAll(p);
            Assert.Equal(9, blocks.Count);   // block 0 as 8 sub-blocks, block 1 whole
            var s0 = blocks[0].B;
            Assert.Equal((102.5, 202.5, 307.5, 5.0, 90.0), (s0.Centroid.X, s0.Centroid.Y, s0.Centroid.Z, s0.Width, s0.RotationZ));
            Assert.Equal((2.0, 1.0), (R(blocks[0].V[0]), R(blocks[0].V[1])));
            Assert.Equal((107.5, 302.5, 3.0), (blocks[5].B.Centroid.X, blocks[5].B.Centroid.Z, R(blocks[5].V[0])));
            var whole = blocks[8];
            Assert.Equal((115.0, 205.0, 305.0, 10.0, 90.0), (whole.B.Centroid.X, whole.B.Centroid.Y, whole.B.Centroid.Z, whole.B.Width, whole.B.RotationZ));
            Assert.True(double.IsNaN((double)whole.V[0]));   // codes 0 and 1 are the null value
            Assert.Equal(2.0, R(whole.V[1]));
            Assert.Throws<NotSupportedException>(() => p.LoadBlock(0, new Cols()));
        }

        [Fact]
        public void LayoutRulesAreChecked()
        {
            Exception Fails(MineSightBlockProviderSettings s) => Assert.ThrowsAny<Exception>(() => new MineSightBlockProvider(s));
            Assert.Contains("no references", Fails(Files(Pcf("other15.dat"), Bmf)).Message);
            Assert.Contains("Unknown block model type", Fails(Files(Pcf("m15.dat"), Bmf.Take(6).ToArray())).Message);
            Assert.Contains("exceeds", Fails(Files(Pcf("m15.dat", words: 8), Bmf)).Message);
            Assert.Contains("invalid layout", Fails(Files(Pcf("m15.dat", mask: 0), Bmf)).Message);
            Assert.Contains("Invalid sub-block counts", Fails(Files(Pcf("m15.dat"), Bmf, cx: 0)).Message);

            var missing = new MineSightBlockProviderSettings { DoValidate = true, FilePathPCF = "none10.dat", FilePathSubBlock = "none.subblock" };
            Assert.False(missing.Validate(out var errors));
            Assert.Equal(3, errors.Count);
        }
    }
}
