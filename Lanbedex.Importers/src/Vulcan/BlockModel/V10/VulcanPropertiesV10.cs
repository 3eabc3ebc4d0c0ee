/*
 * Parses the header of a version 10 block model file from the reader's stream, with numbers stored
 * big-endian. The constructor reads in a fixed order: the indexed flag and root offset near the
 * start, then at the root offset the counts, origin, orientation and dates, followed by variable
 * records, schema records, an optional index section and the string tables. Every step depends on
 * the stream position left by the step before, so the order cannot change. Each record count is
 * checked against the bytes remaining before it is read, so a truncated or inconsistent file
 * raises InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.Vulcan.BlockModel.V10
{
    internal class VulcanPropertiesV10 : VulcanPropertiesBase<VulcanV10Variable>
    {
        /// <summary>
        /// Scratch buffer for ReadString, grown to the largest width requested and shared by all
        /// string reads.
        /// </summary>
        private byte[] _tmpStrBuf;

        /// <summary>
        /// Bytes in front of the variable data in each block record; VulcanV10Reader adds this to
        /// every variable's RecordOffset.
        /// </summary>
        public const int RecordHeaderLength = 12;

        /// <summary>
        /// These widths match what ReadVariable and ReadSchema consume. For example, 536 =
        /// 4+4+80+255+80+1+4+4+4+100, and CheckCount uses them to bound counts.
        /// </summary>
        private const int VariableRecordLength = 536;
        private const int SchemaRecordLength = 440;
        private const int StringTableHeaderLength = 8;
        private const int StringLength = 80;
        private const int IndexEntryLength = 8;

        internal VulcanPropertiesV10(VulcanV10Reader reader, bool doCorruptionCheck = false)
        {
            // version number
            reader.BaseStream.Seek(sizeof(int), SeekOrigin.Begin);
            // file length
            reader.BaseStream.Seek(sizeof(int), SeekOrigin.Current);
            byte[] buf = new byte[8];
            reader.BinaryReader.Read(buf, 0, 8);
            // Only the first of these 8 bytes is used; a value of 1 marks an indexed file.
            IsIndexed = buf[0] == 1;
            // This offset is where the block-model header fields read below begin.
            RootOffset = reader.BinaryReader.ReadInt64BE();

            reader.BaseStream.Seek(RootOffset, SeekOrigin.Begin);
            NumBlocks = (int)reader.BinaryReader.ReadUInt32BE();
            int numVariables = (int)reader.BinaryReader.ReadUInt32BE();
            int numSchemas = (int)reader.BinaryReader.ReadUInt32BE();

            int numStringBlocks = (int)reader.BinaryReader.ReadUInt32BE();

            Origin = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            reader.Skip(8);

            Orientation = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            reader.Skip(8);

            // name of umf file
            reader.Skip(256);
            // dimensions of umf file
            reader.BinaryReader.ReadInt32BE();
            reader.BinaryReader.ReadInt32BE();
            reader.BinaryReader.ReadInt32BE();

            // Dates are stored as 80-byte text; DateTime.Parse throws FormatException if the text
            // does not parse.
            Created = DateTime.Parse(ReadString(reader.BaseStream, 80));
            Modified = DateTime.Parse(ReadString(reader.BaseStream, 80));

            List<VulcanV10Variable> vars = new List<VulcanV10Variable>();
            CheckCount(reader.BaseStream, numVariables, VariableRecordLength);
            for (int i = 0; i < numVariables; ++i)
            {
                vars.Add(ReadVariable(reader));
            }
            // Sorting by RecordOffset puts variables in record layout order; the reader uses
            // positions in this list as column indices.
            vars.Sort(delegate (VulcanV10Variable v1, VulcanV10Variable v2) { return v1.RecordOffset.CompareTo(v2.RecordOffset); });
            Variables = vars;

            // skip unknown 4 bytes
            reader.Skip(4);
            List<VulcanBlockSchema> schemas = new List<VulcanBlockSchema>();
            CheckCount(reader.BaseStream, numSchemas, SchemaRecordLength);
            for (int i = 0; i < numSchemas; ++i)
            {
                schemas.Add(ReadSchema(reader));
            }
            Schemas = schemas;

            // The index section has to be consumed even though its entries are skipped, because
            // the string tables follow it.
            if (IsIndexed)
            {
                ReadIndex(reader);
            }

            ReadStringTables(reader, numStringBlocks);
        }

        /// <summary>
        /// String table headers come first: nStringTables entries of 8 bytes, each starting with a
        /// string count. The tables' 80-byte strings follow in the same order. A table whose
        /// position matches a named variable's StringTableIndex is loaded into that variable's
        /// Strings, and other tables are skipped. Two named variables with the same table index
        /// make ToDictionary throw.
        /// </summary>
        private void ReadStringTables(VulcanV10Reader reader, int nStringTables)
        {
            Dictionary<int, VulcanV10Variable> namedVars = Variables.Where(v => v.IsNamed).ToDictionary(v => v.StringTableIndex);

            // iterate through tables getting string counts and not loading string data unless the table belongs to a variable.

            List<int> tableCounts = new List<int>();
            CheckCount(reader.BaseStream, nStringTables, StringTableHeaderLength);
            for (int i = 0; i < nStringTables; ++i)
            {
                // The first int of each header is the number of strings in that table.
                int stringLen = reader.BinaryReader.ReadInt32BE();
                reader.Skip(4);

                tableCounts.Add(stringLen);
            }

            for (int i = 0; i < nStringTables; ++i)
            {
                int stringCount = tableCounts[i];
                CheckCount(reader.BaseStream, stringCount, StringLength);
                if (!namedVars.TryGetValue(i, out VulcanV10Variable v))
                {
                    reader.Skip(StringLength * stringCount);
                    continue;
                }

                for (int j = 0; j < stringCount; ++j)
                {
                    v.Strings.Add(ReadString(reader.BaseStream, StringLength));
                }
            }
        }

        /// <summary>
        /// Reads the model bounds and grid dimensions, then skips indexLen entries of 8 bytes each.
        /// </summary>
        private void ReadIndex(VulcanV10Reader reader)
        {
            // skip 4 unknown bytes
            reader.Skip(4);
            int indexLen = reader.BinaryReader.ReadInt32BE();
            reader.Skip(16);
            Lower = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            // skip unknown 8 bytes
            reader.Skip(8);
            Upper = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            // skip unknown 8 bytes
            reader.Skip(8);

            // Dimensions are stored as doubles and truncated to int.
            DimX = (int)reader.BinaryReader.ReadDoubleBE();
            DimY = (int)reader.BinaryReader.ReadDoubleBE();
            DimZ = (int)reader.BinaryReader.ReadDoubleBE();
            reader.Skip(8);
            reader.Skip(8);
            CheckCount(reader.BaseStream, indexLen, IndexEntryLength);
            reader.Skip(indexLen * IndexEntryLength);  // skipping the index
        }

        private VulcanV10Variable ReadVariable(VulcanV10Reader reader)
        {
            VulcanV10Variable v = new VulcanV10Variable();
            reader.Skip(4);
            v.Type = ((int)reader.BinaryReader.ReadUInt32BE()).ParseV10DataType();
            v.ColumnName = ReadString(reader.BaseStream, 80);
            v.Description = ReadString(reader.BaseStream, 255);
            v.Default = ReadString(reader.BaseStream, 80);
            reader.Skip(1); // skip unknown byte
            v.StringTableIndex = reader.BinaryReader.ReadInt32BE();
            v.RecordOffset = reader.BinaryReader.ReadInt32BE();
            v.Size = reader.BinaryReader.ReadInt32BE();
            // The long cast keeps offset plus size from overflowing int; a negative field or an
            // extent past the end of the file is rejected.
            if (v.RecordOffset < 0 || v.Size < 0 || (long)v.RecordOffset + v.Size > reader.BaseStream.Length)
            {
                throw new InvalidDataException($"Variable with invalid record layout: {v.ColumnName}, offset {v.RecordOffset}, length {v.Size}.");
            }
            reader.Skip(100); // skipping unknown 100 bytes
            return v;
        }

        /// <summary>
        /// The product is taken in long, so a large int count cannot wrap; for example, 10
        /// variables need 5360 bytes still unread.
        /// </summary>
        private static void CheckCount(Stream stream, long count, int itemSize)
        {
            if (count < 0 || count * itemSize > stream.Length - stream.Position)
            {
                throw new InvalidDataException($"Block model file is truncated or contains an invalid count: {count}.");
            }
        }

        private VulcanBlockSchema ReadSchema(VulcanV10Reader reader)
        {
            VulcanBlockSchema s = new VulcanBlockSchema()
            {
                Valid = reader.BinaryReader.ReadByte() != 0,
                Original = reader.BinaryReader.ReadByte() != 0,
                Description = ReadString(reader.BaseStream, 256)
            };
            // skip unknown 6 bytes
            reader.Skip(6);
            s.Lower = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            // skip unknown 8 bytes
            reader.Skip(8);
            s.Upper = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            // skip unknown 8 bytes
            reader.Skip(8);

            s.DimX = (int)reader.BinaryReader.ReadDoubleBE();
            s.DimY = (int)reader.BinaryReader.ReadDoubleBE();
            s.DimZ = (int)reader.BinaryReader.ReadDoubleBE();
            // skip unknown 8 bytes
            reader.Skip(8);

            s.MinSize = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            // skip unknown 8 bytes
            reader.Skip(8);
            s.MaxSize = new Vertex3D(reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE(), reader.BinaryReader.ReadDoubleBE());
            // skip unknown 8 bytes
            reader.Skip(sizeof(double));

            s.BlockDimX = reader.BinaryReader.ReadInt32BE();
            s.BlockDimY = reader.BinaryReader.ReadInt32BE();
            s.BlockDimZ = reader.BinaryReader.ReadInt32BE();
            reader.BaseStream.Seek(sizeof(int), SeekOrigin.Current);
            return s;
        }

        /// <summary>
        /// Reads a fixed-width field, cuts it at the first null and trims trailing spaces and
        /// nulls; "AU" followed by zero bytes becomes "AU".
        /// </summary>
        private string ReadString(Stream stream, int numBytes)
        {
            if (_tmpStrBuf == null || _tmpStrBuf.Length < numBytes)
            {
                _tmpStrBuf = new byte[numBytes];
            }
            else
            {
                // GetString decodes the whole buffer, so without this clear a longer earlier
                // string could leave bytes after a shorter one.
                Array.Clear(_tmpStrBuf, 0, _tmpStrBuf.Length);
            }

            stream.Read(_tmpStrBuf, 0, numBytes);
            string ret = System.Text.Encoding.ASCII.GetString(_tmpStrBuf);
            int i = ret.IndexOf('\0');
            if (i != -1)
            {
                ret = ret.Substring(0, i); // Trim the string at the null character
            }
            ret = ret.TrimEnd(' ', '\0');
            return ret;
        }

        public bool IsIndexed { get; private set; }

        public long RootOffset { get; private set; }
    }
}
