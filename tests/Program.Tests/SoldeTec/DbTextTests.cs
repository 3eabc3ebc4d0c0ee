using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SoldeTec;
using Xunit;
using Type = LanbedexObjectDescription.AttributeDefinitionType;

namespace Program.Tests.SoldeTec
{
    public class DbTextTests
    {
        internal static string Write(string name, params string[] lines)
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory("soldetec").FullName, name);
            File.WriteAllLines(file, lines.Select(l => l.Replace(' ', '\t')));
            return file;
        }

        static string Table() => Write("assays.dbtext",
            "field HOLE Text 8 0", "field DEPTH Real 10 2 m", "field SAMPLES Integer 6 0", "field ASSAYED Boolean 1 0",
            "field WEIGHT Single 8 1", "field CODE Long 8 0",
            "record DH1 12.5 3 1 0.5 11", "record DH2 40.25 7 0 1.5 12");

        [Fact]
        public void ReadsFieldsAndRecords()
        {
            using var table = new DbTextWrapper(Table());
            Assert.True(table.DbIsOpen());
            Assert.Equal(6, table.Structure.GetFieldCount());
            using (var depth = table.Structure.GetField(1))
            {
                Assert.Equal(("DEPTH", Type.Real, 10, 2, 8, 1, "m"), (depth.GetName(), depth.GetAttributeType(), depth.GetWidth(),
                    depth.GetPrecision(), depth.GetOffset(), depth.GetIndex(), depth.GetUnitLabel()));
                Assert.Equal("F2 m", depth.GetFormatAndUnitString(CultureInfo.InvariantCulture));
            }
            Assert.Equal(2, table.GetTotalRecords());

            Assert.True(table.LoadRecord(1));
            Assert.Equal(1, table.GetCurrentRecordPosition());
            Assert.Equal(("DH2", 40.25, 7, false), (table.GetString(0), table.GetDouble(1), table.GetInteger(2), table.GetBoolean(3)));

            var first = table.GetRecord(0);
            var value = first.Single(kv => kv.Key.GetName() == "DEPTH").Value;
            Assert.Equal((12.5, "12.5"), ((double)value.ObjectValue, value.StringValue));

            var second = table.GetRecordObject(1);
            Assert.Equal(new object[] { "DH2", 40.25, 7, false, 1.5, 12 }, second.Values.Select(v => v.ObjectValue));

            var all = table.GetRecords();
            Assert.Equal(new[] { 0, 1 }, all.Keys);
            Assert.True((bool)all[0].Single(kv => kv.Key.GetName() == "ASSAYED").Value.ObjectValue);
            Assert.False(table.LoadRecord(2));
        }

        [Fact]
        public void WritesRecordsAndReadsThemBack()
        {
            var file = Table();
            using (var table = new DbTextWrapper(file))
            {
                Assert.True(table.AddRecord());
                table.SetInteger(2, 9);
                table.SetDouble(1, 3.75);
                table.SetSingle(4, 2.5f);
                table.SetLong(5, 13);
                Assert.True(table.Flush());
                Assert.True(table.Close());
                Assert.False(table.DbIsOpen());
            }
            using var back = new DbTextWrapper(file);
            Assert.Equal(3, back.GetTotalRecords());
            var record = back.GetRecordObject(2);
            Assert.Equal(new object[] { "", 3.75, 9, false, 2.5, 13 }, record.Values.Select(v => v.ObjectValue));

            using var field = back.Structure.GetField(1);
            field.SetPrecision(3);
            field.SetOffset(4);
            field.SetIndex(5);
            field.SetType((int)Type.Single);
            Assert.Equal((3, 4, 5, 10, Type.Single), (field.GetPrecision(), field.GetOffset(), field.GetIndex(), field.GetWidth(), field.GetAttributeType()));
        }

        [Fact]
        public void BadFieldsClosedTablesAndMissingFilesAreRefused()
        {
            using var table = new DbTextWrapper(Table());
            Assert.Throws<ArgumentOutOfRangeException>(() => table.Structure.GetField(6));
            Assert.True(table.LoadRecord(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => table.GetDouble(-1));
            Assert.Throws<ArgumentOutOfRangeException>(() => table.SetInteger(6, 1));

            Assert.True(table.Close());
            Assert.False(table.Close());
            Assert.False(table.Flush());
            Assert.False(table.AddRecord());
            Assert.False(table.LoadRecord(0));
            Assert.Null(table.GetRecord(0));

            var missing = Path.Combine(Path.GetTempPath(), "no-such-table.dbtext");
            using var none = new DbTextWrapper(missing);
            Assert.False(none.DbIsOpen());
            Assert.Equal((0, 0), (none.Structure.GetFieldCount(), none.GetTotalRecords()));
            Assert.Throws<FileNotFoundException>(() => new BlockModel(missing, 1));
        }
    }
}
