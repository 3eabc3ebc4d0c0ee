/*
 * Loads a block model's layout from its PCF file, its block file and, if one is given, a sub-block
 * SQLite database. The constructor reads the PCF in one pass. The header gives extents, block
 * sizes and counts; a scan then finds the entry naming the block file; then the model's record
 * size and packed column layouts are read. Next the block file is either indexed run by run
 * (complex models) or checked to be exactly one record per grid cell. Properties are set only
 * inside this class and are read by the provider and the readers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.MineSight.Common;

using Dapper;
using Microsoft.Data.Sqlite;

namespace Lanbedex.Importers.MineSight.BlockModel
{
    public class MineSightBlockProperties
    {
        internal MineSightBlockProperties(MineSightBlockProviderSettings settings)
        {
            Stream pcf = null, bmf = null;
            
            this.Settings = settings;

            // The three PCF steps share one stream position, so they must run in this order:
            // header, entry search, then field records.
            try
            {
                pcf = File.OpenRead(this.Settings.FilePathPCF);
                bmf = File.OpenRead(this.Settings.FilePathBMF);
                ///Read header and get sub-block parameters. 
                ReadHeader(pcf);

                ///Seek the record in the PCF and move the stream to the block model header. 
                SeekRelevantBlock(pcf);

                ///Read rest of PCF, data pages etc. 
                ReadBlockModelInformation(pcf);

                // Stops early when even one record cannot fit in the block file.
                if (BlockSizeInBytes > bmf.Length)
                {
                    throw new Exception("Block record size exceeds the size of the block model file.");
                }

                /// Open sub blocked bmf
                if (!string.IsNullOrWhiteSpace(Settings.FilePathSubBlock))
                {
                    // Any non-blank sub-block path makes the model sub-blocked, or throws if the
                    // database cannot be used.
                    ReadSubBlockInformation();
                }

                // Complex models are indexed run by run. Otherwise the file length must equal
                // cells × record size; for example, 10 × 10 × 5 blocks of 64 bytes need exactly
                // 32,000 bytes.
                if (IsComplex)
                {
                    GenerateBlockDataSets(bmf);
                }
                else
                {
                    if (bmf.Length != NumBlocksTotal * (long)BlockSizeInBytes)
                    {
                        throw new Exception("Unknown block model type. Please contact Lanbedex for support.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                pcf?.Dispose();
                bmf?.Dispose();
            }
        }

        private MineSightBlockProviderSettings Settings { get; }

        /// <summary>
        /// Runs of a complex model in ascending block ID order. It stays empty for regular models.
        /// </summary>
        internal LinkedList<MineSightBlockDataSet> DataSets { get; } = new LinkedList<MineSightBlockDataSet>();

        public string Description { get; private set; }
        public Vertex3D Min { get; private set; }
        public Vertex3D Max { get; private set; }
        public double DX { get; private set; }
        public double DY { get; private set; }
        public double DZ { get; private set; }
        public int NumBlocksX { get; private set; }
        public int NumBlocksY { get; private set; }
        public int NumBlocksZ { get; private set; }
        public bool IsSubBlocked { get; private set; }
        public bool IsComplex { get; private set; }
        public int NumSubBlocksX { get; private set; }
        public int NumSubBlocksY { get; private set; }
        public int NumSubBlocksZ { get; private set; }
        public int NumSubBlocksTotal { get; private set; }
        public IReadOnlyList<MineSightSubBlockField> SubBlockFields { get; private set; }
        public int SubBlockRLELength { get; private set; }
        public int NumBlocksTotal { get; private set; }
        public int NumBlocksComplex { get; private set; }
        public int DataSlabSizeInBytes { get; private set; }
        public double OrientationX { get; private set; }
        public double OrientationY { get; private set; }
        public double OrientationZ { get; private set; }
        public int BlockSizeInBytes { get; private set; }
        public IReadOnlyList<MineSightBlockColumn> ColumnDefinitions { get; private set; }


        private void ReadHeader(Stream pcfStream)
        {
            byte[] buff = new byte[256];

            // The first 80 bytes are the description, read as one character per byte.
            pcfStream.Read(buff, 0, 80);

            StringBuilder sb = new StringBuilder();

            for (int nn = 0; nn < 80; nn++)
            {
                sb.Append((char)buff[nn]);
            }

            Description = sb.ToString().Trim();

            // The next 64 bytes are floats in groups of 16 per axis: minimum, maximum, block size
            // and block count. X uses offsets 0, 4, 8 and 12, Y uses 16 to 28 and Z uses 32 to 44;
            // the last 16 bytes are not read.
            pcfStream.Read(buff, 0, 64);

            Min = new Vertex3D(BitConverter.ToSingle(buff, 0), BitConverter.ToSingle(buff, 16), BitConverter.ToSingle(buff, 32));
            Max = new Vertex3D(BitConverter.ToSingle(buff, 4), BitConverter.ToSingle(buff, 20), BitConverter.ToSingle(buff, 36)) ;

            DX = BitConverter.ToSingle(buff, 8);
            DY = BitConverter.ToSingle(buff, 24);
            DZ = BitConverter.ToSingle(buff, 40);

            // Counts are stored as floats and truncated to whole numbers.
            NumBlocksX = (int)BitConverter.ToSingle(buff, 12);
            NumBlocksY = (int)BitConverter.ToSingle(buff, 28);
            NumBlocksZ = (int)BitConverter.ToSingle(buff, 44);

            // Grid cell count, used to check a regular block file's length and to bound regular
            // reading.
            NumBlocksTotal = NumBlocksX * NumBlocksY * NumBlocksZ;

            /// MineSight only accepts rotate about z. Therefore x and y rotations not included here. 
            OrientationZ = 90;
        }

        private void SeekRelevantBlock(Stream pcfStream)
        {
            byte[] buff = new byte[256];

            var bmfName = Path.GetFileName(Settings.FilePathBMF);
            var bFound = false;
            long previousFilePosition = 0;

            // Skips 32 bytes after the 144-byte header, then reads 40-byte entries until one
            // contains the block file's name, compared without case.
            pcfStream.Seek(32, SeekOrigin.Current);

            while (pcfStream.Position < pcfStream.Length - 40)
            {
                pcfStream.Read(buff, 0, 40);

                StringBuilder sb = new StringBuilder();

                for (int nn = 0; nn < 40; nn++)
                {
                    sb.Append((char)buff[nn]);
                }

                var text = sb.ToString();

                if (text.IndexOf(bmfName, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    bFound = true;
                    break;
                }
                else if (text.Contains("INITIALIZED") || text.Contains("LAST UPDATE"))
                {
                    // Remembers the start of the latest entry marked INITIALIZED or LAST UPDATE
                    // seen before the match; it stays 0 if there is none.
                    previousFilePosition = pcfStream.Position - 40;
                }
            }

            if (!bFound)
            {
                throw new Exception("PCF contains no references to the block model.");
            }

            // Moves to that entry's position rounded down to a multiple of 40, plus 40. An entry
            // at 216 gives 200 + 40 = 240, and no marker gives 40.
            pcfStream.Seek((previousFilePosition / 40) * 40 + 40, SeekOrigin.Begin);
        }

        private void ReadBlockModelInformation(Stream pcfStream)
        {
            byte[] buff = new byte[256];
            // This 40-byte record gives the data slab size and block record size (both in 4-byte
            // words), the field count, and a level code at byte 20.
            pcfStream.Read(buff, 0, 40);

            int numBytes = BitConverter.ToInt32(buff, 0);
            int blockRecSize = BitConverter.ToInt32(buff, 4);
            int numFields = BitConverter.ToInt32(buff, 8);

            int dummy1 = BitConverter.ToInt32(buff, 12);
            int dummy2 = BitConverter.ToInt32(buff, 16);

            int islevel = BitConverter.ToInt32(buff, 20);

            // These limits keep the later multiplications by 4 within int range.
            if (blockRecSize <= 0 || blockRecSize > int.MaxValue / 4 ||
                numBytes < 0 || numBytes > int.MaxValue / 4 ||
                numFields < 0)
            {
                throw new Exception("PCF contains invalid block model record information.");
            }

            BlockSizeInBytes = blockRecSize * 4;

            // Level 3 marks a complex model, which is read as runs instead of a full grid.
            IsComplex = islevel == 3;

            DataSlabSizeInBytes = numBytes * 4;

            var definitions = new List<MineSightBlockColumn>();

            for (int nn = 0; nn < numFields; nn++)
            {
                // A short read stops with an error, because buff would still hold the previous
                // record.
                if (pcfStream.Read(buff, 0, 40) < 40)
                {
                    throw new Exception("PCF ended before all block model fields were read.");
                }

                // A record whose first four bytes are spaces ends the field list before numFields
                // is reached.
                if (buff.Take(4).All(b => b == 32))
                    break;

                // The name is packed as six-bit characters in one 32-bit value.
                string columnName = CompactStrings.ReadSixBitString(BitConverter.ToInt32(buff, 0)).Trim();
                float minVal = BitConverter.ToSingle(buff, 4);
                float maxVal = BitConverter.ToSingle(buff, 8);
                float precision = BitConverter.ToSingle(buff, 12);
                uint codeFlags = BitConverter.ToUInt32(buff, 16);
                float schuangeBits0 = BitConverter.ToSingle(buff, 20);
                int pDN = BitConverter.ToInt32(buff, 24);
                uint numRecords = BitConverter.ToUInt32(buff, 28);
                uint bitSetBaseFlag0 = BitConverter.ToUInt32(buff, 32);
                float schungeBits1 = BitConverter.ToSingle(buff, 36);

                // Bits 0–5 of the flags hold the bit width, and bits 12–19 hold the 1-based word
                // (data page) that contains the field.
                uint numBits = codeFlags & 0b0000_0000_0000_0000_0000_0000_0011_1111;

                uint dataPage = (codeFlags & 0b0000_0000_0000_1111_1111_0000_0000_0000) >> 12;

                // A zero mask would make the shift loop below never end. The page must lie within
                // the record so that StartReadOffset + 4 fits in the buffer.
                if (bitSetBaseFlag0 == 0 || dataPage == 0 || dataPage > blockRecSize)
                {
                    throw new Exception($"PCF contains invalid layout for block model field {columnName}.");
                }

                // The shift is the number of trailing zero bits in the mask; mask 0x0000FF00 gives
                // 8.
                int shift = 0;
                uint toRight = bitSetBaseFlag0;

                while ((toRight & 0x1) == 0b0)
                {
                    toRight >>= 1;
                    shift++;
                }

                // Index is the field's position in the PCF, and ParseValue passes it on as the
                // column index.
                var bd = new MineSightBlockColumn()
                {
                    ColumnName = columnName,

                    Index = nn,

                    MinValue = minVal,
                    MaxValue = maxVal,
                    Precision = precision,

                    NumBits = numBits,
                    DataPage = dataPage,
                    BitMask = bitSetBaseFlag0,
                    BitShift = shift,

                    IsNumeric = true,
                };

                definitions.Add(bd);
            }

            ColumnDefinitions = definitions;

        }

        private void ReadSubBlockInformation()
        {
            // If loading fails, SubBlockFields stays null, because the exception is thrown before
            // the final assignment.
            SubBlockFields = null;

            List<MineSightSubBlockField> fields = new List<MineSightSubBlockField>();

            if (!File.Exists(Settings.FilePathSubBlock))
            {
                throw new Exception("Specified sub-block file does not exist.");
            }

            try
            {
                SQLitePCL.Batteries.Init();

                using (var subBlockConnection = new SqliteConnection($"Data Source={Settings.FilePathSubBlock}"))
                {
                    subBlockConnection.Open();

                    /// Block model specification
                    var bm = subBlockConnection.Query<MineSightBlockInfo>("SELECT * from blockinfo").First();

                    /// Check block model size
                    if (bm.NX != NumBlocksX ||
                        bm.NY != NumBlocksY ||
                        bm.NZ != NumBlocksZ)
                    {
                        throw new Exception("Block model size does not match sub-block block model size.");
                    }

                    // Each count must be positive and their product must fit in an int, since
                    // NumSubBlocksTotal is an int.
                    if (bm.CX <= 0 || bm.CY <= 0 || bm.CZ <= 0 ||
                        (long)bm.CX * bm.CY * bm.CZ > int.MaxValue)
                    {
                        throw new Exception("Invalid sub-block counts.");
                    }

                    NumSubBlocksX = bm.CX;
                    NumSubBlocksY = bm.CY;
                    NumSubBlocksZ = bm.CZ;
                    // Sub-block slots per block. The readers split a record ID into block
                    // (RecordID / total) and slot (RecordID % total).
                    NumSubBlocksTotal = NumSubBlocksX * NumSubBlocksY * NumSubBlocksZ;

                    // Bits needed for a slot number. 4 × 4 × 2 = 32 slots gives 5, and 27 slots
                    // gives ceiling(4.75) = 5.
                    SubBlockRLELength = (int)Math.Ceiling(Math.Log(NumSubBlocksX * NumSubBlocksY * NumSubBlocksZ, 2));
                    
                    /// Gather field definitions
                    var codeItems = subBlockConnection.Query<MineSightBlockCodeItem>("SELECT * from codeitems");

                    // Each code item row becomes a field, with padding trimmed from its name so it
                    // can match a trimmed column name.
                    foreach (var item in codeItems)
                    {
                        item.Name = item.Name.Trim();
                        fields.Add(new MineSightSubBlockField(item));
                    }
                }

                // Set only after the database has been read without error.
                IsSubBlocked = true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with a prefix, keeping only the message and not the
                // inner exception.
                throw new Exception("Sub-Block Settings: " + ex.Message);
            }

            SubBlockFields = fields;
        }

        /// <summary>
        /// Complex block model files are split into non-contiguous data slabs. Read all data arrays at the start of each data slab. 
        /// </summary>
        /// <param name="bmfStream"></param>
        private void GenerateBlockDataSets(Stream bmfStream)
        {
            // Cleared so the list holds only this file's runs.
            DataSets.Clear();

            // The reader leaves the stream open; the constructor's finally block disposes it.
            using (BinaryReader reader = new BinaryReader(bmfStream, Encoding.Default, true))
            {
                // Running ID total across all levels, so each run's StartIndex follows the
                // previous run's last ID.
                ulong prevDataCount = 0;

                //Counts the number of blocks used on the current level. 
                //mXYZ is size of each data array (typically 0x4000).
                int mXYZ = DataSlabSizeInBytes / 4;

                // Each Z level starts with a slab of mXYZ 32-bit entries at zz × slab size. Entry
                // nn points to row nn's run, or is 0 when the row is empty.
                for (uint zz = 0; zz < NumBlocksZ; zz++)
                {
                    var prs = new List<long>();
                    var rowIndices = new List<int>();

                    reader.BaseStream.Position = zz * DataSlabSizeInBytes;

                    for (int nn = 0; nn < mXYZ; nn++)
                    {
                        // Pointers are in 4-byte words, so multiplying by 4 gives the byte offset.
                        uint pNa = reader.ReadUInt32() * 4;

                        if (pNa != 0)
                        {
                            prs.Add(pNa);
                            rowIndices.Add(nn);
                        }
                    }

                    // The second pass reads each run's header, a 16-bit start X and a 16-bit block
                    // count, with records following it as ReadOffset assumes.
                    for (int nn = 0; nn < prs.Count; nn++)
                    {
                        var ptr = prs[nn];
                        reader.BaseStream.Position = ptr;

                        ushort xCoord = reader.ReadUInt16();
                        ushort nRows = reader.ReadUInt16();

                        // The run's Y is its row index in the pointer table, and its start
                        // ID is the running total of blocks before it.
                        MineSightBlockDataSet ds = new MineSightBlockDataSet(ptr, prevDataCount, nRows, xCoord, (uint)rowIndices[nn], zz);

                        // For example, level 0 runs of 3 and 4 blocks take IDs 0–2 and 3–6, so
                        // level 1's first run starts at 7.
                        prevDataCount += nRows;

                        // Runs with no blocks add no IDs and are left out of the list.
                        if (!ds.IsStub)
                            DataSets.AddLast(ds);
                    }
                }
            }

            // Total blocks across all runs, which the provider uses as BlockCount for complex
            // models.
            this.NumBlocksComplex = (int)DataSets.Sum(ds => (long)ds.DataCount);
        }

    }
}
