using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;
using Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;
using Lanbedex.Importers.Surpac.BlockModel.Rotation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Lanbedex.Importers.Surpac.BlockModel
{
    /// <summary>
    /// Defines a Surpac block model file reader.
    /// </summary>
    internal abstract class SurpacReaderBase : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SurpacReaderBase"/> class.
        /// </summary>
        /// <param name="baseStream">The Surpac block model file stream.</param>
        /// <param name="closeStreamOnDispose">True if the file stream should be closed when this reader is disposed of.</param>
        internal SurpacReaderBase(Stream baseStream, bool closeStreamOnDispose = true)
        {
            // The leaveOpen flag is the inverse of closeStreamOnDispose, so the BinaryReader owns
            // the stream only when asked to close it.
            BinaryReader = new BinaryReader(baseStream, Encoding.Default, !closeStreamOnDispose);
            CloseStreamOnDispose = closeStreamOnDispose;
        }


        /// <summary>
        /// The binary stream reader.
        /// </summary>
        protected BinaryReader BinaryReader { get; }


        /// <summary>
        /// True if the stream should be closed when the reader is disposed of.
        /// </summary>
        protected bool CloseStreamOnDispose { get; }


        /// <summary>
        /// Gets the block model's attribute properties.
        /// </summary>
        public ISurpacBlockModelProperties Properties { get; protected set; }


        /// <summary>
        /// Gets the block model's current rotation provider.
        /// </summary>
        internal ISurpacBlockModelRotationProvider RotationProvider { get; set; }


        /// <summary>
        /// Gets the read-only list of block model attributes.
        /// </summary>
        public IReadOnlyList<SurpacAttribute> Attributes { get; private set; }


        /// <summary>
        /// The compiled computed attribute expressions.
        /// </summary>
        public SurpacExpression[] ComputedAttributes { get; private set; }

        /// <summary>
        /// A string and double cache of loaded column data.
        /// </summary>
        internal object[] ColumnDataCache { get; set; }


        public void Dispose()
        {
            BinaryReader?.Dispose();
        }


        /// <summary>
        /// Reads a <see cref="Vertex3D"/> structure, in big endian format, from the base stream.
        /// </summary>
        protected Vertex3D ReadVertex3D() => new Vertex3D(
            this.BinaryReader.ReadDoubleBE(),
            this.BinaryReader.ReadDoubleBE(),
            this.BinaryReader.ReadDoubleBE());


        /// <summary>
        /// Reads all the block model attarubutes in the file.
        /// </summary>
        protected void ReadAttributes()
        {
            // The count is read big endian; more than 1024 columns throws, though the list
            // capacity is allocated from the raw count first.
            int colCount = this.BinaryReader.ReadInt32BE();
            List<SurpacAttribute> colDefinitions = new List<SurpacAttribute>(colCount);
            if (colCount > 1024)
                throw new Exception("Too many attributes in block model definition");
            for (int i = 0; i < colCount; i++) //Number of columns.
                colDefinitions.Add(ReadOneAttrFromFile());
            Attributes = colDefinitions;
            ComputedAttributes = new SurpacExpression[colDefinitions.Count];
            CompileCalculatedAttributes();
        }

        private SurpacAttribute ReadOneAttrFromFile()
        {
            SurpacAttribute definition = new SurpacAttribute();
            definition.ColumnName = this.BinaryReader.BaseStream.ReadNullTerminatedString();
            // Any flag value other than 1 is treated as a stored, not calculated, column.
            definition.Calculated = this.BinaryReader.ReadInt32BE() == 1;
            definition.DecimalPlaces = this.BinaryReader.ReadInt32BE(); //ENCODED: DP
            // Calculated columns store an expression instead of a type, default and description,
            // so the stream layout differs from here on.
            if (definition.Calculated)
            {
                definition.AttributeType = SurpacAttributeType.Int;
                definition.CalculationExpression = this.BinaryReader.BaseStream.ReadNullTerminatedString().ToLowerInvariant();
                definition.Description = string.Empty;
                // Overrides the decimal places just read from the file.
                definition.DecimalPlaces = 6;
            }
            else
            {
                // The type code is read before the defaults because the size of the default
                // depends on it.
                definition.AttributeType = (SurpacAttributeType)this.BinaryReader.ReadInt32BE();

                if (definition.AttributeType == SurpacAttributeType.Alphanumeric ||
                    definition.AttributeType == SurpacAttributeType.Int)
                {
                    definition.DecimalPlaces = 0;
                }
                else if (definition.AttributeType == SurpacAttributeType.Double ||
                    definition.AttributeType == SurpacAttributeType.Float)
                {
                    // THIS HAS DEFAULT VALUES FOR BOTH FLOAT AND DOUBLE, THE DEFAULTNOTSET CHECK IS FOR BOTH
                    if (definition.DecimalPlaces == -1)
                        definition.DecimalPlaces = 6;
                }

                switch (definition.AttributeType)
                {
                    case SurpacAttributeType.Alphanumeric:
                        // String defaults are lowercased, matching the lowercasing of string
                        // values read for each block.
                        definition.DefaultString = this.BinaryReader.BaseStream.ReadNullTerminatedString().ToLowerInvariant();
                        break;
                    case SurpacAttributeType.Double:
                        definition.DefaultDouble = this.BinaryReader.ReadDoubleBE();
                        break;
                    case SurpacAttributeType.Int:
                        definition.DefaultDouble = this.BinaryReader.ReadInt32BE();
                        break;
                    case SurpacAttributeType.Float:
                        definition.DefaultDouble = this.BinaryReader.ReadSingleBE();
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }

                definition.Description = this.BinaryReader.BaseStream.ReadNullTerminatedString();
            }
            return definition;
        }

        /// <summary>
        /// Reads a row of block data in a block model file.
        /// </summary>
        /// <param name="columnReader">The column reader for storing row data.</param>
        /// <param name="blockRecord">The block record object containing the row data.</param>
        /// <param name="readValues">True to read the column data (otherwise the position in the file is simply advanced).</param>
        /// <returns>True if the block was read successfully.</returns>
        internal bool ReadBlockData(IColumnReader columnReader, out BlockRecord blockRecord, bool readValues = true)
        {
            //If we're near the end of the file, consider the file block-free.
            if (BinaryReader.BaseStream.Position + Attributes.Count * 4 /*Bytes per attribute*/ >= BinaryReader.BaseStream.Length)
            {
                blockRecord = default;
                return false;
            }
            if (!GetBlockReadParams(out ulong octant, out bool useAltMask))
            {
                blockRecord = default;
                return false; //EOF.
            }

            // Reaching the exact end after reading the block key means no values follow, so the
            // block is dropped.
            if (BinaryReader.BaseStream.Position == BinaryReader.BaseStream.Length)
            {
                blockRecord = default;
                return false; //EOF.
            }

            //Colum data and position are valid...
            GetBlockDimensions(octant, useAltMask,
                out Vertex3D centroid, out Vertex3D blockSize);

            //If block size equals the model extents, consider it "empty data".
            if (blockSize.X == this.Properties.ExtentsX &&
                blockSize.Y == this.Properties.ExtentsY &&
                blockSize.Z == this.Properties.ExtentsZ)
            {
                blockRecord = default;
                return false;
            }

            // With readValues false, the stored values are skipped without being passed on, so
            // the position still advances past the whole block.
            if (readValues)
            {
                blockRecord = GetBlockRecord(centroid, blockSize);
                GetColumnValues(columnReader, centroid, blockSize);
            }
            else
            {
                blockRecord = default;
                SkipColumnValues();
            }
            return true;
        }


        private void SkipColumnValues()
        {
            foreach (SurpacAttribute def in Attributes)
            {
                if (def.Calculated)
                    continue;
                switch (def.AttributeType)
                {
                    case SurpacAttributeType.Alphanumeric:
                        if (BinaryReader.ReadInt32BE() < 0)
                            BinaryReader.BaseStream.ReadNullTerminatedString();
                        break;
                    case SurpacAttributeType.Double:
                        BinaryReader.ReadDoubleBE();
                        break;
                    case SurpacAttributeType.Float:
                        BinaryReader.ReadSingleBE();
                        break;
                    case SurpacAttributeType.Int:
                        BinaryReader.ReadInt32BE();
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }


        private void AddStringAttribute(int index, string value,
            IColumnReader columnReader)
        {
            columnReader.ReadString(index, value);
            if (HasCalculatedFields)
                ColumnDataCache[index] = value;
        }

        private void AddDoubleAttribute(int index, double value,
            IColumnReader columnReader)
        {
            columnReader.ReadDouble(index, value);
            if (HasCalculatedFields)
                ColumnDataCache[index] = value;
        }


        /// <summary>
        /// Reads all of the current block's attribute values, and translates them into either columnReader.ReadString or columnReader.ReadDouble calls.
        /// If any column definitions are "calculated columns", it then computes their values and does remaining read operations for them.
        /// </summary>
        /// <param name="columnReader">The object that will receive our attribute values.</param>
        /// <param name="centroid">The center of the block in world coordinates.</param>
        /// <param name="blockSize">The size of the block in world coordinates.</param>
        void GetColumnValues(IColumnReader columnReader,
            in Vertex3D centroid, in Vertex3D blockSize)
        {
            // Stored values must be read first and in column order, because calculated expressions
            // read them from ColumnDataCache.
            for (int i = 0; i < Attributes.Count; i++)
            {
                SurpacAttribute def = Attributes[i];
                if (!def.Calculated)
                {
                    switch (def.AttributeType)
                    {
                        case SurpacAttributeType.Alphanumeric:
                            int stringIndex = BinaryReader.ReadInt32BE();
                            // A negative index brings a new string inline and registers it under
                            // the positive index; later blocks refer to it by that positive index.
                            if (stringIndex < 0)
                            {
                                string value =
                                    this.BinaryReader.BaseStream.ReadNullTerminatedString().ToLowerInvariant();
                                Properties.StringTable[-stringIndex] = value;
                                AddStringAttribute(i, value, columnReader);
                            }
                            else if (stringIndex > 0)
                                AddStringAttribute(i, Properties.StringTable[stringIndex], columnReader);
                            else //String index is zero.
                                AddStringAttribute(i, def.DefaultString, columnReader);
                            break;
                        case SurpacAttributeType.Double:
                            AddDoubleAttribute(i, BinaryReader.ReadDoubleBE(), columnReader);
                            break;
                        case SurpacAttributeType.Float:
                            AddDoubleAttribute(i, BinaryReader.ReadSingleBE(), columnReader);
                            break;
                        case SurpacAttributeType.Int:
                            AddDoubleAttribute(i, BinaryReader.ReadInt32BE(), columnReader);
                            break;
                        default:
                            throw new InvalidEnumArgumentException();
                    }
                }
            }

            // All expressions get this block's data and cleared caches before any is evaluated, so
            // an expression depending on another calculated column never sees a value left over
            // from the previous block.
            for (int i = 0; i < Attributes.Count; i++)
            {
                SurpacAttribute colDef = Attributes[i];
                if (colDef.Calculated && colDef.CalculationExpressionValid)
                {
                    colDef.ClearCachedValue();
                    colDef.LoadCalculated(in centroid, in blockSize, ComputedAttributes, ColumnDataCache);
                }
            }

            // Calculated values are handed to the column reader only after every stored value, so
            // their reads come out of column order.
            for (int i = 0; i < Attributes.Count; i++)
            {
                SurpacAttribute colDef = Attributes[i];
                if (colDef.Calculated && colDef.CalculationExpressionValid)
                {
                    SurpacResult val = colDef.GetCalculatedValue();
                    switch (val.Type)
                    {
                        case SurpacResultType.Numeric:
                            columnReader.ReadDouble(i, val.Numeric);
                            break;
                        case SurpacResultType.String:
                            columnReader.ReadString(i, val.Text);
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }
        }

        private BlockRecord GetBlockRecord(in Vertex3D centroid, in Vertex3D blockSize)
        {
            Vertex3D newCentroid = centroid;
            // The transformation is applied to a copy so the caller's unrotated centroid stays
            // unchanged for the calculated expressions.
            RotationProvider.ApplyTransformation(ref newCentroid);
            return new BlockRecord(newCentroid, blockSize.X, blockSize.Y, blockSize.Z,
                RotationProvider.RotationX, RotationProvider.RotationY, RotationProvider.RotationZ);
        }



        /// <summary>
        /// Generates the block model's rotation transformation provider.
        /// </summary>
        /// <param name="isRotated">True if this is a rotated block model.</param>
        protected ISurpacBlockModelRotationProvider GenerateRotationProvider(bool isRotated)
        {
            void ValueCheck(double value, double expected)
            {
                if (value != expected)
                    throw new Exception("Block model file contains bad values.");
            };


            ISurpacBlockModelRotationProvider rotProvider;
            if (!isRotated)
                rotProvider = new NoneRotationProvider();
            else
            {
                // The rotation block is a 4x4 matrix in row order: three basis vectors each
                // followed by 0, then a zero translation and 1; any other value throws.
                StandardRotationProvider provider = new StandardRotationProvider();
                provider.BasisVectorX = ReadVertex3D();
                ValueCheck(this.BinaryReader.ReadDoubleBE(), 0);
                provider.BasisVectorY = ReadVertex3D();
                ValueCheck(this.BinaryReader.ReadDoubleBE(), 0);
                provider.BasisVectorZ = ReadVertex3D();
                ValueCheck(this.BinaryReader.ReadDoubleBE(), 0);
                if (ReadVertex3D().IsZero() == false)
                    throw new Exception("Block model file contains bad values.");
                ValueCheck(this.BinaryReader.ReadDoubleBE(), 1);
                // Properties must be read before this call, since the origin is taken from them.
                provider.Origin = Properties.Origin;
                provider.CalculateRotationsFromBasisVectors();

                rotProvider = provider;
            }
            return rotProvider;
        }


        /// <summary>
        /// Calculates the centroid and block size for this block.
        /// </summary>
        /// <param name="octant">The "hierarchical" octant value for this block.</param>
        /// <param name="useAltMask">True to use alternate octant masks (XYZ = 3-6-12-0).</param>
        /// <param name="centroid">The output centroid.</param>
        /// <param name="blockSize">The output block size.</param>
        internal abstract void GetBlockDimensions(ulong octant, bool useAltMask,
            out Vertex3D centroid, out Vertex3D blockSize);


        /// <summary>
        /// True if any column is a computed column.
        /// </summary>
        private bool HasCalculatedFields = false;

        /// <summary>
        /// Generates the Surpac expressions for each column that is calculated.
        /// </summary>
        protected void CompileCalculatedAttributes()
        {
            ExpressionGenerator generator = new ExpressionGenerator();
            for (int i = 0; i < Attributes.Count; i++)
            {
                SurpacAttribute info = Attributes[i];
                // Clearing first makes a repeated compile drop expressions left from an earlier
                // attribute set.
                info.CompiledExpression = null;
                //Clear any previously compiled expression.

                if (info.Calculated && !string.IsNullOrWhiteSpace(info.CalculationExpression))
                {
                    generator.Expressions.Add(
                        new ExpressionGenerator.SingleGen()
                        {
                            Name = info.ColumnName,
                            Expression = info.CalculationExpression,
                            Index = i,
                            IsError = false
                        });
                    // Never reset to false, so once set it stays set for the life of the reader.
                    HasCalculatedFields = true;
                }
                ComputedAttributes[i] = null;
            }


            SurpacExpression.CompileExpressions(Attributes, generator);


            foreach (ExpressionGenerator.SingleGen v in generator.Expressions)
            {
                Attributes[v.Index].CompiledExpression = v.CompiledExpression;
                ComputedAttributes[v.Index] = v.CompiledExpression;
            }

            // The cache is allocated only when something needs it; AddStringAttribute and
            // AddDoubleAttribute write to it only under the same flag.
            if (HasCalculatedFields)
                ColumnDataCache = new object[Attributes.Count];
        }


        /// <summary>
        /// Gets the block record bounds and positioning for the current block.
        /// </summary>
        /// <param name="octant">The block record's "hierarchical" octant key.</param>
        /// <param name="useAltMask">True to use alternate mask values.</param>
        /// <returns>True if the read was successful.</returns>
        protected abstract bool GetBlockReadParams(out ulong octant, out bool useAltMask);


        /// <summary>
        /// Resets this so the next ReadBlockData call starts at the block
        /// data offset in the file.
        /// </summary>
        internal void Reset()
        {
            // The string table is rebuilt from the inline strings as blocks are read, so it must
            // be emptied whenever reading restarts.
            this.Properties.StringTable.Clear();
            this.BinaryReader.BaseStream.Position = this.Properties.BlockDataOffset;
        }

        
        /// <summary>
        /// Gets the total block count.
        /// </summary>
        public int GetBlockCount()
        {
            int count = 0;
            // Counting moves the stream, so the caller's position is restored afterwards; the
            // string table is not restored.
            long lastPosition = BinaryReader.BaseStream.Position;
            BinaryReader.BaseStream.Position = Properties.BlockDataOffset;
            while (ReadBlockData(null, out _, false))
                count++;
            BinaryReader.BaseStream.Position = lastPosition;
            return count;
        }
    }
}
