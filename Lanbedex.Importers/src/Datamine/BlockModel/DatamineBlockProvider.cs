/*
 * Reads blocks from a Datamine binary block model through the FileInterpreterBase reader. Open or
 * Peek runs ReadBlockModelInformation, which loads the column composites and rebuilds the
 * remappings. It also fills Properties from column default values, caches the centroid and size
 * columns, sizes the shared record buffer and lets the settings' rotation provider read its
 * values. LoadBlock and LoadNextBlock therefore depend on a successful Open. Each call decodes one
 * record into RawBytes, reads centroid, size and column values from that buffer, and has the
 * rotation provider turn centroid and size into CurrentBlock.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;
using Lanbedex.Importers.Datamine.BlockModel.Rotation;
using Lanbedex.Importers.Datamine.Common.Columns;
using Lanbedex.Importers.Datamine.Common.Interpreter;
using Lanbedex.Importers.Datamine.Common.Reader;

namespace Lanbedex.Importers.Datamine.BlockModel;

public sealed class DatamineBlockProvider : FileInterpreterBase,
	IBlockProvider<DatamineBlockProviderSettings>
{
	/// <summary>
	/// Holds one record and is reused by every load. It stays null until ReadBlockModelInformation
	/// sizes it to WordsPerRecord * BytesPerWord bytes.
	/// </summary>
	private byte[]? RawBytes;
	/// <summary>
	/// Sequential cursor for LoadNextBlock. It starts at -1 so the first call loads record 0, and
	/// LoadBlock with an explicit ID leaves it unchanged.
	/// </summary>
	private long RecordID = -1;

	public DatamineBlockProvider(DatamineBlockProviderSettings settings, Stream stream, bool closeStreamOnDispose = true)
		: base(BinaryDataReaderFactory.GetDataReader(stream, closeStreamOnDispose))
	{
		this.Settings = settings;
		GenerateRemappings();
	}

	public DatamineBlockProvider(DatamineBlockProviderSettings settings, string fileName)
		: base(BinaryDataReaderFactory.GetDataReader(fileName))
	{
		this.Settings = settings;
		GenerateRemappings();
	}

	public BlockModelProperties? Properties { get; private set; }

	public string ProviderName { get; } = "Datamine Block Model";
	public IReadOnlyList<FileFilter> Filters => new[]
	{
		new FileFilter("Datamine Binary File (*.dm)", "*.dm")
	};
	public DatamineBlockProviderSettings Settings { get; }
	/// <summary>
	/// Dereferences Properties, which is only assigned once Open or Peek has run.
	/// </summary>
	public int BlockCount => this.Properties!.TotalBlocks;
	public bool CanSequentialRead => true;
	public bool CanRandomRead => true;
	public BlockRecord CurrentBlock { get; private set; }

	public IReadOnlyList<IBlockColumn> GetColumns()
	{
		// The list order is the column index that LoadBlock passes to the column reader.
		return _columnComposites.Select(cc => (IBlockColumn)cc).ToList();
	}

	public bool LoadBlock(long blockID, IColumnReader? columnReader)
	{
		// Valid IDs run from 0 to NumRecordsTotal - 1. For example, with 100 records, ID 99 loads
		// but ID 100 returns false without reading.
		if (blockID >= this.Reader.NumRecordsTotal || blockID < 0)
		{
			return false;
		}

		Reader.ReadDataRecord(blockID, RawBytes);
		var centroid = this.GetCentroid();
		var size = this.GetBlockSize();

		// Uses the origins, matrix and scale cached by the provider's RefreshValues during Open.
		CurrentBlock = Settings.RotationProvider.Apply(centroid, size);
		// With a null reader only the geometry in CurrentBlock is loaded.
		if (columnReader != null)
		{
			for (int i = 0; i < _columnComposites.Count; i++)
			{
				var column = _columnComposites[i];
				switch (column.ColumnType)
				{
					case ColumnType.Alpha:
						columnReader.ReadString(i, ReadStringValue(column));
						break;

					case ColumnType.Numeric:
						columnReader.ReadDouble(i, ReadNumericValue(column));
						break;

					// A column that is neither Alpha nor Numeric throws and aborts the whole load,
					// after CurrentBlock has already been replaced.
					default:
						throw new NotImplementedException("Unsupported column found while reading block: " + column.ColumnName);
				}
			}
		}

		return true;
	}

	public bool LoadNextBlock(IColumnReader? columnReader)
	{
		// Increments before loading, so once the end is passed every further call returns false
		// while the cursor keeps growing.
		RecordID++;
		return LoadBlock(RecordID, columnReader);
	}

	public bool Open()
	{
		return this.ResetBlockModelProvider();
	}

	public bool Peek()
	{
		return ResetBlockModelProvider();
	}

	private bool ResetBlockModelProvider()
	{
		try
		{
			this.ReadBlockModelInformation();
		}
		catch (Exception) //ReadBlockModelInformation can throw a lot of different "misc" errors...
		{
			return false;
		}

		return true;
	}

	public bool Validate(out IReadOnlyList<string> errors)
	{
		// Gathers all missing required columns into one message and then appends the rotation
		// provider's errors. It returns true only when nothing was collected.
		var l_errors = new List<string>();

		var requiredFields = new[]
		{
			"ijk", "xc", "yc", "zc", "xinc", "yinc", "zinc", "xmorig", "ymorig",
			"zmorig", "nx", "ny", "nz"
		}
		.Where(f => !this.HasColumnDefinition(f))
		.ToList();

		if (requiredFields.Any())
		{
			l_errors.Add("Missing required field(s): " + string.Join(", ", requiredFields));
		}

		if (!Settings.RotationProvider.Validate(this, out var rotationErrors))
		{
			l_errors.AddRange(rotationErrors);
		}

		errors = l_errors;
		return !l_errors.Any();
	}

	/// <summary>
	/// Keys are case-insensitive original names, and a duplicate name would make ToDictionary
	/// throw. The rotation columns are only added for ImplicitRotationProvider, which reads them
	/// from this file.
	/// </summary>
	protected override void GenerateRemappings()
	{
		var columns = new List<ColumnRemapping>
		{
			new("IJK"),
			new("XC"),
			new("YC"),
			new("ZC"),
			new("XINC"),
			new("YINC"),
			new("ZINC"),
			new("XMORIG"),
			new("YMORIG"),
			new("ZMORIG"),
			new("NX"),
			new("NY"),
			new("NZ")
		};

		var rotationProvider = this.Settings.RotationProvider;
		if (rotationProvider is ImplicitRotationProvider)
		{
			columns.AddRange(new ColumnRemapping[]
			{
				new("X0"),
				new("Y0"),
				new("Z0"),
				new("XR0"),
				new("YR0"),
				new("ZR0"),
				new("ROTAXIS1"),
				new("ROTAXIS2"),
				new("ROTAXIS3"),
				new("ANGLE1"),
				new("ANGLE2"),
				new("ANGLE3"),
				new("FACTOR")
			});
		}

		this.Remappings = columns.ToDictionary(cr => cr.OriginalName, StringComparer.InvariantCultureIgnoreCase);
	}

	/// <summary>
	/// Decodes from RawBytes, so the value belongs to the last loaded record. It throws
	/// ArgumentException for a non-numeric column.
	/// </summary>
	public double ReadNumericValue(ColumnComposite cc)
	{
		if (cc.ColumnType != ColumnType.Numeric)
		{
			throw new ArgumentException();
		}

		return (double)this.Reader.ReadNumericField(cc, RawBytes);
	}

	/// <summary>
	/// Like ReadNumericValue, but only for Alpha columns.
	/// </summary>
	public string ReadStringValue(ColumnComposite cc)
	{
		if (cc.ColumnType != ColumnType.Alpha)
		{
			throw new ArgumentException();
		}

		return this.Reader.ReadStringField(cc, RawBytes);
	}

	/// <summary>
	/// Uses the XC, YC and ZC composites cached by ReadBlockModelInformation.
	/// </summary>
	public Vertex3D GetCentroid()
	{
		var x = ReadNumericValue(_cccenX);
		var y = ReadNumericValue(_cccenY);
		var z = ReadNumericValue(_cccenZ);

		return new(x, y, z);
	}

	public Vertex3D GetBlockSize()
	{
		return new(ReadNumericValue(this._ccsizeX), ReadNumericValue(this._ccsizeY), ReadNumericValue(this._ccsizeZ));
	}

	private void ReadBlockModelInformation()
	{
		// Composites come first because the later column lookups and LoadBlock's loop depend on
		// them.
		_columnComposites = this.GetCompositeColumns();

		this.Properties = new();
		GenerateRemappings();
		RawBytes = new byte[Reader.WordsPerRecord * Reader.BytesPerWord];
		// The cast truncates the default toward zero, so a default of 10.7 gives 10.
		this.Properties.NX = (int)this.GetColumnDefinition("NX").DefaultNumeric;	//NX and NY are mandatory and checked in Validate()
		this.Properties.NY = (int)this.GetColumnDefinition("NY").DefaultNumeric;
		this.Properties.NZ = (int)this.GetColumnDefinition("NZ").DefaultNumeric;
		this.Properties.TotalBlocks = this.Reader.NumRecordsTotal;
		this.Properties.XModelOrigin = this.GetColumnDefinition("XMORIG")!.DefaultNumeric;
		this.Properties.YModelOrigin = this.GetColumnDefinition("YMORIG")!.DefaultNumeric;
		this.Properties.ZModelOrigin = this.GetColumnDefinition("ZMORIG")!.DefaultNumeric;

		this._cccenX = this.GetColumnDefinition("XC");
		this._cccenY = this.GetColumnDefinition("YC");
		this._cccenZ = this.GetColumnDefinition("ZC");
		this._ccsizeX = this.GetColumnDefinition("XINC");
		this._ccsizeY = this.GetColumnDefinition("YINC");
		this._ccsizeZ = this.GetColumnDefinition("ZINC");

		// The size is constant only when all three increment columns are implicit. Otherwise DX,
		// DY and DZ are NaN, and sizes must be read per block through GetBlockSize.
		if (this._ccsizeX.Implicit && this._ccsizeY.Implicit && this._ccsizeZ.Implicit)
		{
			this.Properties.ImplicitBlockSize = true;
			this.Properties.DX = this._ccsizeX.DefaultNumeric;
			this.Properties.DY = this._ccsizeY.DefaultNumeric;
			this.Properties.DZ = this._ccsizeZ.DefaultNumeric;
		}
		else
		{
			this.Properties.ImplicitBlockSize = false;
			this.Properties.DX = double.NaN;
			this.Properties.DY = double.NaN;
			this.Properties.DZ = double.NaN;
		}

		// Runs last, since rotation providers read column definitions from this provider.
		Settings.RotationProvider.RefreshValues(this);
	}

	/// <summary>
	/// Assigned on open and shared by GetColumns and LoadBlock.
	/// </summary>
	private IReadOnlyList<ColumnComposite> _columnComposites;
	/// <summary>
	/// Cached centroid and size columns, looked up once per open rather than once per block.
	/// </summary>
	private ColumnComposite _cccenX, _cccenY, _cccenZ, _ccsizeX, _ccsizeY, _ccsizeZ;
}
