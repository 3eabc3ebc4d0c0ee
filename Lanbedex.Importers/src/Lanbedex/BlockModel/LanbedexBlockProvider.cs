/*
 * Reads a SoldeTec block model one record at a time and turns each record into column values and a
 * world-space BlockRecord. The constructor opens the model in local coordinate space and builds
 * the column list. Unless only field definitions are wanted, it also half-opens the model with the
 * coordinate field names. LoadNextBlock starts enumeration on first use and pushes each field into
 * the IColumnReader by attribute type. It then resolves the centre and size columns through the
 * cached index map from GetCoordinateFieldIDs. Only sequential reads are supported.
 */
using SoldeTec;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;
using Lanbedex.Importers.Lanbedex.Common;
using Lanbedex.Importers.Common.BlockModel;
namespace Lanbedex.Importers.Lanbedex.BlockModel;

public sealed class LanbedexBlockProvider : IBlockProvider<LanbedexBlockProviderSettings>, IDisposable
{
    private CoordDef? _coordColumnIDs;

    public LanbedexBlockProvider(LanbedexBlockProviderSettings settings, string fileName) 
	{
		BlockModelWrapper = new SoldeTec.BlockModel(fileName, 1);
        BlockModelWrapper.PushCoordinateSpace(CoordinateSpaceType.LOCAL_SPACE);

        Properties = new LanbedexBlockProperties(BlockModelWrapper);

        if (!settings.FieldDefinitionsOnly)
        {
            // X is passed first, as in Open. Keep the order that matches
            // the SetCoordFieldNames signature.
            BlockModelWrapper.SetCoordFieldNames(settings.FieldXName, settings.FieldYName, settings.FieldZName);
            BlockModelWrapper.HalfOpen();
        }

        Settings = settings;
    }

    /// <summary>
    /// The map is built once and cached, so later changes to the settings' field names are not
    /// seen. Names are matched with case-sensitive ordinal equality. The else-if chain gives each
    /// column at most one role, and a role whose name matches no column keeps index 0.
    /// </summary>
    public CoordDef? GetCoordinateFieldIDs()
    {
        if (_coordColumnIDs != null)
        {
            return _coordColumnIDs;
        }

        _coordColumnIDs = new CoordDef();
        foreach(LanbedexColumn col in Properties.Columns)
        {
            if(col.ColumnName.Equals(Settings.FieldXName))
            {
                _coordColumnIDs.x = col.ColumnIndex;
            } else if(col.ColumnName.Equals(Settings.FieldYName))
            {
                _coordColumnIDs.y = col.ColumnIndex;
            } else if(col.ColumnName.Equals(Settings.FieldZName))
            {
                _coordColumnIDs.z = col.ColumnIndex;
            } else if(col.ColumnName.Equals(Settings.FieldDXName))
            {
                _coordColumnIDs.dx = col.ColumnIndex;
            } else if(col.ColumnName.Equals(Settings.FieldDYName))
            {
                _coordColumnIDs.dy = col.ColumnIndex;
            } else if (col.ColumnName.Equals(Settings.FieldDZName))
            {
                _coordColumnIDs.dz = col.ColumnIndex;
            }
        }
        return _coordColumnIDs;
    }

    internal SoldeTec.BlockModel BlockModelWrapper { get; }
    public LanbedexBlockProperties Properties { get; }

    public string ProviderName { get; }

    public IReadOnlyList<FileFilter> Filters { get; }

    public LanbedexBlockProviderSettings Settings { get; }

    public int BlockCount { get; }

    public bool Peek() => Open();

    /// <summary>
    /// Re-sets the coordinate field names and half-opens the model unless it reports both half-open
    /// and open. This lets a provider built with FieldDefinitionsOnly become readable. Always
    /// returns true.
    /// </summary>
    public bool Open()
    {
        if(!BlockModelWrapper.IsHalfOpen || !BlockModelWrapper.IsOpen)
        {
            BlockModelWrapper.SetCoordFieldNames(Settings.FieldXName, Settings.FieldYName, Settings.FieldZName);
            BlockModelWrapper.HalfOpen();
        }

        return true;
    }

    public IReadOnlyList<IBlockColumn> GetColumns() => Properties.Columns;

    public bool CanSequentialRead => true;
    public bool CanRandomRead => false;

    public bool LoadNextBlock(IColumnReader columnReader)
    {
        // A negative current record means enumeration has not begun, so the first call starts it
        // before fetching.
        if(BlockModelWrapper.CurrentRecord < 0)
        {
            BlockModelWrapper.EnumerateRecords(true);
        }

        bool gotRecord = BlockModelWrapper.NextRecord(true, true);
        if (!gotRecord)
		{
			// At the end of the records, CurrentBlock keeps the last block that was read.
			return false;
		}

        // note: gets a wee bit ugly here as the SoldeTec interface for grabbing field values
        // works differently for each data type
        for(int col = 0;  col < Properties.Columns.Count; col++)
        {
            // The reader gets the column's position in Columns, while the model is queried with
            // the attribute's field index. Boolean columns match no case here and throw.
            switch (Properties.Columns[col].Attribute)
            {
                // Every numeric type, including long, is handed to the reader as a double. Long
                // values go through GetFieldDouble, so they are not limited to 32-bit range.
                case NumericLanbedexAttribute<double> numericDbl:
                    columnReader.ReadDouble(col, BlockModelWrapper.GetFieldDouble(numericDbl.Index, Settings.InvalidValueFloat));
                    break;
                case NumericLanbedexAttribute<float> numericFlt:
                    columnReader.ReadDouble(col, BlockModelWrapper.GetFieldDouble(numericFlt.Index, Settings.InvalidValueFloat));
                    break;
                case NumericLanbedexAttribute<short> numericIshrt:
                    columnReader.ReadDouble(col, BlockModelWrapper.GetFieldInt(numericIshrt.Index, Settings.InvalidValueInt));
                    break;
                case NumericLanbedexAttribute<int> numericInt:
                    columnReader.ReadDouble(col, BlockModelWrapper.GetFieldInt(numericInt.Index, Settings.InvalidValueInt));
                    break;
                case StringLanbedexAttribute stringAttr:
                    string? val = BlockModelWrapper.GetFieldString(stringAttr.Index, null);
                    columnReader.ReadString(col, val);
                    break;
                case NumericLanbedexAttribute<long> numericLong:
                    columnReader.ReadDouble(col, BlockModelWrapper.GetFieldDouble(numericLong.Index, Settings.InvalidValueInt));
                    break;
                default:
                    throw new NotImplementedException($"Unsupported column found while reading block: {Properties.Columns[col]}");
            }
        }

        var coords = GetCoordinateFieldIDs();
        // The centre is read in the local space pushed by the constructor and then converted to
        // world space. The block sizes are taken as stored, and the rotation is the model-wide
        // one, so it is identical for every block.
        var worldBlockCentre = BlockModelWrapper.ConvertToWorld(new Point3D(BlockModelWrapper.GetFieldDouble(coords.x, Settings.InvalidValueFloat),
            BlockModelWrapper.GetFieldDouble(coords.y, Settings.InvalidValueFloat), BlockModelWrapper.GetFieldDouble(coords.z, Settings.InvalidValueFloat)));
        CurrentBlock = new BlockRecord(new Vertex3D(worldBlockCentre.X, worldBlockCentre.Y, worldBlockCentre.Z), 
        BlockModelWrapper.GetFieldDouble(coords.dx, Settings.InvalidValueFloat), BlockModelWrapper.GetFieldDouble(coords.dy, Settings.InvalidValueFloat), BlockModelWrapper.GetFieldDouble(coords.dz, Settings.InvalidValueFloat),
        BlockModelWrapper.RotationDefinition.RotationXDeg, BlockModelWrapper.RotationDefinition.RotationYDeg, BlockModelWrapper.RotationDefinition.RotationZDeg);
        
        return true;
    }

    public bool LoadBlock(long blockID, IColumnReader columnReader)
    {
        // CanRandomRead is false, so callers read through LoadNextBlock instead.
        throw new NotSupportedException("Lanbedex block provider does not support random reads.");
    }

	public BlockRecord CurrentBlock { get; private set; }

    public bool Validate(out IReadOnlyList<string> errors)
    {
        var errList = new List<string>();
        // nothing to validate here

        errors = errList;
        // Always succeeds with an empty error list.
        return true;
    }

    public void Dispose()
    {
        BlockModelWrapper?.Dispose();
    }

    /// <summary>
    /// Field indices of the centre and size columns. Each stays 0 unless GetCoordinateFieldIDs
    /// finds a column for it.
    /// </summary>
    public class CoordDef
    {
        public int x = 0;
        public int y = 0;
        public int z = 0;
        public int dx = 0;
        public int dy = 0;
        public int dz = 0;
    }
}

public class LanbedexBlockProviderSettings : IBlockProviderSettings
{
    /// <summary>
    /// Always succeeds; no setting is checked.
    /// </summary>
    public bool Validate(out IReadOnlyList<string> errors)
    {
        errors = new List<string>();
        return true;
    }

    /// <summary>
    /// When set, the constructor skips half-opening, so only the column definitions are loaded
    /// until Open is called.
    /// </summary>
    public bool FieldDefinitionsOnly { get; set; }
    public string FieldXName { get; set; }
    public string FieldYName { get; set; }
    public string FieldZName { get; set; }
    public string FieldDXName { get; set; }
    public string FieldDYName { get; set; }
    public string FieldDZName { get; set; }
    /// <summary>
    /// Passed with every GetFieldDouble call, including those for long columns and for the
    /// coordinate and size fields.
    /// </summary>
    public double InvalidValueFloat { get; set; }
    /// <summary>
    /// Passed with every GetFieldInt call for short and int columns.
    /// </summary>
    public int InvalidValueInt { get; set; }
}
