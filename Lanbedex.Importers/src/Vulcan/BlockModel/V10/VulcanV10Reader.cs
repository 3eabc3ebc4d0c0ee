/*
 * Reads block records from a version 10 block model file. The constructor wraps the stream in a
 * BinaryReader and parses the header into VulcanPropertiesV10. ReadBlock seeks to the record at
 * DataRootOffset + id * RecordLength and copies it into ReadBuffer. It decodes the block's
 * position and size from the record header, then passes each variable's value to the IColumnReader
 * by variable index. ReadBuffer is allocated only in Reset, so Reset has to run before the first
 * ReadBlock. RecordLength and DataRootOffset are computed on first use and cached.
 */
using System;
using System.IO;
using Lanbedex.Importers.Common;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.Vulcan.BlockModel.V10
{
    internal class VulcanV10Reader : VulcanBlockReaderBase
    {
        private readonly ByteSwapper ByteSwapper = new ByteSwapper();

        /// <summary>
        /// -1 means not yet computed; Reset restores this so both values are worked out again.
        /// </summary>
        private int _dataRootOffset = -1;
        private int _recordLength = -1;

        internal VulcanV10Reader(Stream stream, bool closeStreamOnDispose = true, bool doCorruptCheck = false)
            : base(stream, closeStreamOnDispose)
        {
            // leaveOpen keeps the stream usable after the BinaryReader is disposed. The properties
            // are parsed only after this assignment because parsing reads through BinaryReader.
            BinaryReader = new BinaryReader(stream, System.Text.Encoding.Default, leaveOpen: true);
            Properties = new VulcanPropertiesV10(this, doCorruptCheck);
        }

        internal BinaryReader BinaryReader { get; private set; }

        internal VulcanPropertiesV10 PropertiesV10 => Properties as VulcanPropertiesV10;

        internal byte[] ReadBuffer { get; private set; }

        internal override void Reset()
        {
            BinaryReader.BaseStream.Position = 0;
            ReadBuffer = CreateBlockDataBuffer();
            _recordLength = -1;
            _dataRootOffset = -1;
        }

        private byte[] CreateBlockDataBuffer()
        {
            return new byte[RecordLength];
        }

        /// <summary>
        /// The variable with the largest offset ends the record. For example, offset 40 with size 8
        /// gives 40+8+12 = 60 bytes, and with no variables the length is 0.
        /// </summary>
        private int RecordLength
        {
            get
            {
                if (_recordLength == -1)
                {
                    if (PropertiesV10.Variables.Count == 0)
                        _recordLength = 0;
                    else
                    {
                        VulcanV10Variable var = PropertiesV10.Variables.MaxItem(v => v.RecordOffset);
                        _recordLength = var.RecordOffset + var.Size + VulcanPropertiesV10.RecordHeaderLength;
                    }
                }
                return _recordLength;
            }
        }

        /// <summary>
        /// The cached value is used as the byte offset where block records start. Reading it moves
        /// the stream, but GetRawBlockData seeks again whenever the position differs from the
        /// record offset.
        /// </summary>
        private int DataRootOffset
        {
            get
            {
                if (_dataRootOffset == -1)
                {
                    // first 4 bytes gives the binary file version
                    BaseStream.Seek(0, SeekOrigin.Begin);
                    _dataRootOffset = BinaryReader.ReadInt32BE();
                }

                return _dataRootOffset;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            BinaryReader?.Dispose();
        }

        public override bool ReadBlock(long recordId, IColumnReader columnReader, out BlockRecord br)
        {
            // An id at or past NumBlocks yields a default record and false.
            if (recordId >= Properties.NumBlocks)
            {
                br = default(BlockRecord);
                return false;
            }

            // The raw record must be loaded first, because both the header decoding and the value
            // decoding read ReadBuffer.
            GetRawBlockData(recordId);
            br = GetBlockRecord();

            for (int varIndex = 0; varIndex < PropertiesV10.Variables.Count; ++varIndex)
            {
                VulcanV10Variable v = PropertiesV10.Variables[varIndex];
                GetBlockValue(varIndex, v, columnReader);
            }

            return true;
        }

        private void GetBlockValue(int index, VulcanV10Variable v, IColumnReader columnReader)
        {
            // Skip the record header
            int byteOffset = v.RecordOffset + VulcanPropertiesV10.RecordHeaderLength;

            // Width of the bytes decoded below: 8 for Double, 4 for Float and Byte, otherwise the
            // stored size. The check rejects any read that would pass the end of ReadBuffer.
            int width = v.Type switch
            {
                VulcanDataType.Double => sizeof(double),
                VulcanDataType.Float or VulcanDataType.Byte => sizeof(float),
                _ => v.Size
            };
            if (v.RecordOffset < 0 || width < 0 || (long)byteOffset + width > ReadBuffer.Length)
            {
                throw new InvalidDataException($"Variable outside of the block record: {v.ColumnName}, offset {v.RecordOffset}, length {v.Size}.");
            }

            switch (v.Type)
            {
                case VulcanDataType.Float:
                    columnReader.ReadDouble(index, ByteSwapper.SwapSingle(ReadBuffer, byteOffset));
                    break;

                case VulcanDataType.Double:
                    columnReader.ReadDouble(index, ByteSwapper.SwapDouble(ReadBuffer, byteOffset));
                    break;

                // Byte variables are decoded exactly like Float, as a 4-byte swapped single.
                case VulcanDataType.Byte:
                    columnReader.ReadDouble(index, ByteSwapper.SwapSingle(ReadBuffer, byteOffset));
                    break;

                case VulcanDataType.Int:
                case VulcanDataType.Short:
                    // A 1-byte integer is taken as an unsigned byte; wider sizes are byte-swapped
                    // from big-endian.
                    switch (v.Size)
                    {
                        case 1:
                            columnReader.ReadDouble(index, ReadBuffer[byteOffset]);
                            break;
                        case 2:
                            columnReader.ReadDouble(index, ByteSwapper.SwapInt16(ReadBuffer, byteOffset));
                            break;
                        case 4:
                            columnReader.ReadDouble(index, ByteSwapper.SwapInt32(ReadBuffer, byteOffset));
                            break;
                        case 8:
                            columnReader.ReadDouble(index, ByteSwapper.SwapInt64(ReadBuffer, byteOffset));
                            break;
                        default:
                            throw new NotSupportedException($"Variable with unexpected length: {v.ColumnName}, length {v.Size}. Supported lengths: 1,2,4,8.");
                    }
                    break;

                case VulcanDataType.Name:
                    // The stored code indexes the variable's Strings. When the lookup gives null,
                    // the code followed by "<no translation>" is passed instead, for example "7
                    // <no translation>".
                    switch (v.Size)
                    {
                        case 1:
                            {
                                byte i = ReadBuffer[byteOffset];
                                columnReader.ReadString(index, v.Strings.TryGetOrDefault(i) ?? $"{i} <no translation>");
                            }
                            break;
                        case 2:
                            {
                                short i = ByteSwapper.SwapInt16(ReadBuffer, byteOffset);
                                columnReader.ReadString(index, v.Strings.TryGetOrDefault(i) ?? $"{i} <no translation>");
                            }
                            break;
                        case 4:
                            {
                                int i = ByteSwapper.SwapInt32(ReadBuffer, byteOffset);
                                columnReader.ReadString(index, v.Strings.TryGetOrDefault(i) ?? $"{i} <no translation>");
                            }
                            break;
                        default:
                            throw new NotSupportedException($"Variable with unexpected length: {v.ColumnName}, length {v.Size}. Supported lengths: 1,2,4.");
                    }
                    break;

                default:
                    throw new NotSupportedException("Unsupported variable data type: " + v.ColumnName);
            }
        }

        /// <summary>
        /// For example, with data starting at 2000 and 60-byte records, record 3 starts at 2180.
        /// </summary>
        private long GetBlockOffset(long recordID)
        {
            return DataRootOffset + (recordID * RecordLength);
        }

        private void GetRawBlockData(long recordID)
        {
            long offset = GetBlockOffset(recordID);
            // Sequential reads already sit at the next record, so the seek is skipped for them.
            if (BaseStream.Position != offset)
            {
                BaseStream.Seek(offset, SeekOrigin.Begin);
            }
            BaseStream.Read(ReadBuffer, 0, Math.Max(ReadBuffer.Length, RecordLength));
        }

        /// <summary>
        /// Header bytes 0 to 3 hold the block number, bytes 4 to 7 the sub-block number, and byte 9
        /// the schema id.
        /// </summary>
        private BlockRecord GetBlockRecord()
        {
            int blockNum = ByteSwapper.SwapInt32(ReadBuffer, 0);
            int subBlockNum = ByteSwapper.SwapInt32(ReadBuffer, 4);
            const int VulcanSchemaIDOffset = 9;
            int schemaID = ReadBuffer[VulcanSchemaIDOffset];

            double rotAng = (90.0 - PropertiesV10.Orientation.Z) * (Math.PI / 180.0);  // convert from degrees azimuth to standard Cartesian degrees, then to radians
            double cos = Math.Cos(rotAng);
            double sin = Math.Sin(rotAng);

            if (schemaID >= PropertiesV10.Schemas.Count)
            {
                throw new InvalidDataException($"Block refers to an unknown schema: {schemaID}.");
            }
            VulcanBlockSchema schema = PropertiesV10.Schemas[schemaID];
            int blockDimX = schema.BlockDimX;
            int dxy = blockDimX * schema.BlockDimY;
            if (blockDimX <= 0 || dxy <= 0)
            {
                throw new InvalidDataException($"Schema with invalid block dimensions: {schema.BlockDimX} x {schema.BlockDimY}.");
            }

            // With BlockDimX 10 and BlockDimY 5, dxy is 50. Block number 123 gives k 2, j 2 and i
            // 3, while sub-block number 123 gives the 1-based ks 3, js 3 and is 4.
            int k = blockNum / dxy;
            int rem = blockNum % dxy;
            int j = rem / blockDimX;
            int i = rem % blockDimX;

            int ks = 1 + subBlockNum / dxy;
            int tmpSub = subBlockNum % dxy;
            int js = 1 + tmpSub / blockDimX;
            int jsa = 1 + tmpSub % blockDimX;
            int @is = jsa;

            // Sizes are the cell spans between corners; in the example, (4-3) * MinSize.X is one
            // minimum cell.
            float ds0 = (float)(((@is - i) * schema.MinSize.X));
            float ds1 = (float)(((js - j) * schema.MinSize.Y));
            float ds2 = (float)(((ks - k) * schema.MinSize.Z));

            // Centres are the midpoints of the two corners; in the example, 3.5 * MinSize.X +
            // Lower.X.
            double posX = (((@is + i) * 0.5 * schema.MinSize.X) + schema.Lower.X);
            double posY = (((js + j) * 0.5 * schema.MinSize.Y) + schema.Lower.Y);
            double posZ = (((ks + k) * 0.5 * schema.MinSize.Z) + schema.Lower.Z + PropertiesV10.Origin.Z);

            // X and Y are rotated about the local origin before Origin is added, while Z takes
            // Origin.Z unrotated. An azimuth of 90 gives an angle of 0, so no rotation.
            double posXRot = (cos * posX) - (sin * posY) + PropertiesV10.Origin.X;
            double posYRot = (sin * posX) + (cos * posY) + PropertiesV10.Origin.Y;

            BlockRecord rec = new BlockRecord(new Vertex3D(posXRot, posYRot, posZ), ds0, ds1, ds2, PropertiesV10.Orientation.X, PropertiesV10.Orientation.Y, PropertiesV10.Orientation.Z);

            return rec;
        }
    }
}
