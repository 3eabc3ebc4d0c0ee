using System;
using System.Collections.Generic;
using System.IO;

using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.MineSight.BlockModel
{
    public class MineSightBlockProvider : IBlockProvider<MineSightBlockProviderSettings>, IDisposable
    {        
        public MineSightBlockProvider(MineSightBlockProviderSettings settings)
        {
            Settings = settings;
            Properties = new MineSightBlockProperties(settings);
        }

        public MineSightBlockProperties Properties { get; }

        private MineSightBlockModelReaderBase Reader { get; set; }

        /// <summary>
        /// Gets the name of the File Type.
        /// </summary>
        public string ProviderName => "MineSight Block Model";

        /// <summary>
        /// Gets the Filters used to filter File Extensions.
        /// </summary>
        public IReadOnlyList<FileFilter> Filters => new[] { new FileFilter("MineSight Block Model (*10.dat)", "*10.dat") };

        /// <summary>
        /// Gets the settings for this file type.
        /// </summary>
        public MineSightBlockProviderSettings Settings { get; }

        /// <summary>
        /// Complex models count only the blocks actually stored; regular ones count the full grid.
        /// </summary>
        public int BlockCount => Properties.IsComplex ? Properties.NumBlocksComplex : Properties.NumBlocksTotal;

        /// <summary>
        /// The peek method is called by other file importers to identify the file type based on its extension.
        /// </summary>
        /// <returns></returns>
        public bool Peek()
        {
            //This is handled within the blockchoose form. 
            return true;
        }

        public bool Open()
        {
            if (this.Reader == null)
            {
                // Created only once; repeated calls keep the existing reader and its open streams.
                Reader = !Properties.IsComplex ? ((MineSightBlockModelReaderBase)new MineSightBlockModelReaderRegular(this)) : new MineSightBlockModelReaderComplex(this); 
            }

			return true;
		}

		public IReadOnlyList<IBlockColumn> GetColumns()
		{
			return Properties.ColumnDefinitions;
		}

		public bool CanSequentialRead => true;

		public bool CanRandomRead => false;

		/// <summary>
		/// Load the next 'block' in sequence into the block importer. 
		/// </summary>
		/// <param name="columnReader"></param>
		/// <returns></returns>
		public bool LoadNextBlock(IColumnReader columnReader)
		{
			this._columnReader = columnReader;
			
			bool rv;

			if (Properties.IsSubBlocked)
			{
				rv = LoadRowSubBlocked(out var bFull, columnReader);

				if(rv)
				{
					/// Depending on if sub-block or full block has been read.
					RecordID += bFull ? 1 : Properties.NumSubBlocksTotal;
				}
			}
			else
			{
				rv = LoadRowRegular();

				if (rv)
				{
					RecordID += 1;
				}
			}

			return rv;
		}

		/// <summary>
		/// Load a user-request block, by absolute block ID.
		/// </summary>
		/// <param name="blockID"></param>
		/// <param name="columnReader"></param>
		/// <returns></returns>
		public bool LoadBlock(long blockID, IColumnReader columnReader)
		{
			//Should be supported using block from index, but removing support. 			
			throw new NotSupportedException("MineSight block models do not support random reading.");
		}

		/// <summary>
		/// Reads a row of data. 
		/// </summary>
		/// <param name="hasSubBlockData"></param>
		/// <param name="columnReader"></param>
		/// <returns></returns>
		private bool LoadRowSubBlocked(out bool hasSubBlockData, IColumnReader columnReader)
		{
			// RecordID counts sub-blocks here, so dividing gives the parent block index used for
			// the end-of-model test.
			var rowNum = RecordID / Properties.NumSubBlocksTotal;

			hasSubBlockData = false;

			//Check if end of file
			if (rowNum >= Properties.NumBlocksTotal)
			{
				return false;
			}
			
			// Block values are always sent first; sub-block values for the same columns follow and
			// are read after them.
			if (!Reader.GetBlockData())
			{
				return false;
			}

			if (Reader.GetSubBlockData(out var subBlockValues))
			{
				hasSubBlockData = true;
				Reader.GetSubBlockGeometry();

				foreach (var (columnIndex, value) in subBlockValues)
				{
					_columnReader.ReadDouble(columnIndex, value);
				}

				return true;
			}
			else if (Reader.GetBlockGeometry())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Reads a row of data. 
		/// </summary>
		/// <returns></returns>
		private bool LoadRowRegular()
		{
			if (RecordID >= BlockCount)
			{
				return false;
			}

			if (!Reader.GetBlockData())
			{
				return false;
			}

			if (!Reader.GetBlockGeometry())
			{
				return false;
			}

			return true;
		}

        public void AddColumnDouble(int index, double value)
        {
            // Valid only after LoadNextBlock has set the column reader.
            _columnReader.ReadDouble(index, value);
        }

        public void AddColumnString(int index, string value)
        {
            _columnReader.ReadString(index, value);
        }

        /// <summary>
        /// Gets or sets the current index of the block to read.
        /// </summary>
        public long RecordID { get; set; }

		/// <summary>
		/// Get or sets the current block, that has been read in. 
		/// </summary>
		public BlockRecord CurrentBlock { get; set; }

		/// <summary>
		/// Validates the model before generating the flat file.
		/// </summary>
		/// <param name="errors">An list of errors that describes any issues detected in the model.</param>
		/// <returns>True if no errors are found; otherwise false.</returns>
		public bool Validate(out IReadOnlyList<string> errors)
        {
            errors = new List<string>();
            return true;
        }

        public void Dispose()
        {
            Reader?.Dispose();
        }

        private IColumnReader _columnReader;
    }
}
