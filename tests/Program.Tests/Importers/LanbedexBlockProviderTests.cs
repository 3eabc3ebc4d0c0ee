using System.Linq;
using Lanbedex.Importers.Lanbedex.BlockModel;
using Program.Tests.SoldeTec;
using Xunit;

namespace Program.Tests.Importers
{
    public class LanbedexBlockProviderTests
    {
        [Fact]
        public void ReadsBlocksInWorldWithValuesInLocalCoordinates()
        {
            // The second record has two spaces, which leaves GRADE blank, so it reads as
            // InvalidValueFloat (-99).
            var file = DbTextTests.Write("model.dbtext", "origin 100 200 10", "rotation 0 0 90", "extents 0 0 0 20 10 5",
                "field XC Real 10 2", "field YC Real 10 2", "field ZC Real 10 2", "field DX Real 6 1", "field DY Real 6 1",
                "field DZ Real 6 1", "field GRADE Real 8 3 g/t", "field ROCK Text 4 0", "field CODE Integer 4 0",
                "field TONS Long 12 0", "record 5 2.5 1 10 5 2 1.25 OX 3 5000000000", "record 15 2.5 1 10 5 2  FR 4 0");
            var settings = new LanbedexBlockProviderSettings
            {
                FieldXName = "XC", FieldYName = "YC", FieldZName = "ZC", FieldDXName = "DX", FieldDYName = "DY", FieldDZName = "DZ",
                InvalidValueFloat = -99, InvalidValueInt = -1,
            };
            using var provider = new LanbedexBlockProvider(settings, file);
            var p = provider.Properties;
            Assert.Equal(new[] { "XC", "YC", "ZC", "DX", "DY", "DZ", "GRADE", "ROCK", "CODE", "TONS" }, p.Columns.Select(c => c.ColumnName));
            Assert.True(p.Columns[7].IsString && p.Columns[8].IsNumeric);
            // Extents are local, and rotation is in degrees here.
            Assert.Equal((0.0, 20.0, 5.0, 90.0), (p.ExtentsMin.X, p.ExtentsMax.X, p.ExtentsMax.Z, p.RotationZ));
            Assert.True(provider.Open());

            var blocks = Cols.ReadAll(provider);
            Assert.Equal(2, blocks.Count);
            var (b, v) = blocks[0];
            // Local (5, 2.5) turned 90 degrees becomes (-2.5, 5). Adding the origin (100, 200)
            // gives (97.5, 205). Z is 1 + 10.
            Assert.Equal(97.5, b.Centroid.X, 9);
            Assert.Equal(205, b.Centroid.Y, 9);
            Assert.Equal(11, b.Centroid.Z, 9);
            Assert.Equal((10.0, 5.0, 2.0, 90.0), (b.Width, b.Depth, b.Height, b.RotationZ));
            // Values stay in local coordinates. TONS at 5e9 is past int range and reads as a
            // double.
            Assert.Equal(new object[] { 5.0, 2.5, 1.0, 10.0, 5.0, 2.0, 1.25, "OX", 3.0, 5e9 }, Enumerable.Range(0, 10).Select(i => v[i]));
            Assert.Equal((-99.0, "FR"), (blocks[1].V[6], blocks[1].V[7]));
            Assert.Equal(97.5, blocks[1].B.Centroid.X, 9);
            // Local (15, 2.5) becomes (-2.5, 15), which gives (97.5, 215).
            Assert.Equal(215, blocks[1].B.Centroid.Y, 9);
        }
    }
}
