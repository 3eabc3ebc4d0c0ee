/*
 * Adapts a version-specific Surpac reader to the generic block provider interface, reading blocks
 * strictly in file order. Both constructors pass the source to SurpacReaderFactory, which sniffs
 * the header and returns the matching reader. Open or Peek rewinds to the block data, then each
 * LoadNextBlock call sends the next block's attribute values to the column reader and keeps its
 * position and size in CurrentBlock. Random reads throw NotSupportedException, and Dispose
 * disposes the reader.
 */
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Misc;
using System;
using System.Collections.Generic;
using System.IO;


namespace Lanbedex.Importers.Surpac.BlockModel
{
    public class SurpacBlockProvider : IBlockProvider<SurpacBlockProviderSettings>,
                                       IDisposable
    {
        /// <summary>
        /// The reader's BinaryReader is built to leave the stream open when closeStreamOnDispose is
        /// false, so the caller keeps ownership of it.
        /// </summary>
        public SurpacBlockProvider(
            SurpacBlockProviderSettings settings,
            Stream stream,
            bool closeStreamOnDispose = true
            )
        {
            this.Settings = settings;
            Reader = SurpacReaderFactory.CreateSurpacReader(stream, closeStreamOnDispose);
        }

        /// <summary>
        /// The factory opens a read-only FileStream here, which is closed when this provider is
        /// disposed.
        /// </summary>
        public SurpacBlockProvider(SurpacBlockProviderSettings settings, string fileName)
        {
            this.Settings = settings;
            Reader = SurpacReaderFactory.CreateSurpacReader(fileName);
        }

        internal SurpacReaderBase Reader { get; }


        public string ProviderName => "Surpac Block Model";

        public IReadOnlyList<FileFilter> Filters => new FileFilter[]
            { new FileFilter("Surpac Block Model (*.mdl)", "*.mdl") };


        public SurpacBlockProviderSettings Settings { get; }


        public int BlockCount { get; }

        /// <summary>
        /// Like Open, this moves the stream to BlockDataOffset and clears the string table, so it
        /// also restarts a read.
        /// </summary>
        public bool Peek()
        {
            Reader.Reset();
            return true;
        }

        public bool Open()
        {
            // Call this before the first LoadNextBlock, because block reads start from the current
            // stream position.
            Reader.Reset();
            return true;
        }

        /// <summary>
        /// A column's index in this list is the index passed to ReadString and ReadDouble.
        /// </summary>
        public IReadOnlyList<IBlockColumn> GetColumns() => Reader.Attributes;

        public bool CanSequentialRead => true;

        public bool CanRandomRead => false;

        public bool LoadNextBlock(IColumnReader columnReader)
        {
            // A false result means the end of the data or a block whose size equals the model
            // extents. In either case CurrentBlock keeps the previous block.
            if (Reader.ReadBlockData(columnReader, out BlockRecord br))
            {
                CurrentBlock = br;
                return true;
            }
            return false;
        }

        public bool LoadBlock(long blockID, IColumnReader columnReader)
        {
            throw new NotSupportedException("Surpac block model does not support random reads.");
        }

        public BlockRecord CurrentBlock { get; private set; }

        public bool Validate(out IReadOnlyList<string> errors)
        {
            errors = new List<string>();
            return true;
        }


        public void Dispose() { Reader?.Dispose(); }
    }
}
