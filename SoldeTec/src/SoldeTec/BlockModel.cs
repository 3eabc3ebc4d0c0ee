using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SoldeTec;

public enum CoordinateSpaceType
{
	WORLD_SPACE = 0,
	LOCAL_SPACE = 1
}

public readonly struct Point3D
{
	public Point3D(double x, double y, double z)
	{
		X = x;
		Y = y;
		Z = z;
	}

	public double X { get; }
	public double Y { get; }
	public double Z { get; }
}

/// <summary>
/// The model's rotation about its origin, in degrees: about X first, then Y, then Z.
/// </summary>
public class RotationDefinition
{
	internal RotationDefinition(double x, double y, double z)
	{
		RotationXDeg = x;
		RotationYDeg = y;
		RotationZDeg = z;
	}

	public double RotationXDeg { get; }
	public double RotationYDeg { get; }
	public double RotationZDeg { get; }
}

public class BlockModelField
{
	internal BlockModelField(LanbedexObjectDescription.AttributeDefinitionType fieldType, string fieldName, int id, int precision)
	{
		FieldType = fieldType;
		FieldName = fieldName;
		ID = id;
		Precision = precision;
	}

	public LanbedexObjectDescription.AttributeDefinitionType FieldType { get; }
	public string FieldName { get; }
	public int ID { get; }
	public int Precision { get; }
}

/// <summary>
/// A block model: a DbText table of blocks, one record per block with its centre in local
/// coordinates, whose file also holds the model's origin (world), rotation and local extents as the
/// properties "origin x y z", "rotation x y z" and "extents xmin ymin zmin xmax ymax zmax".
/// Values are read in the coordinate space last pushed (world when none is).
/// </summary>
public class BlockModel : IDisposable
{
	protected DbTextWrapper m_table;
	protected List<BlockModelField> m_structure = new List<BlockModelField>();
	protected Stack<CoordinateSpaceType> m_spaces = new Stack<CoordinateSpaceType>();
	protected Point3D m_origin;
	protected Point3D m_extentsMin;
	protected Point3D m_extentsMax;
	protected string[] m_coordNames = new string[3];
	protected int[] m_coordIds = { -1, -1, -1 };
	protected bool m_halfOpen;
	protected int m_current = -1;

	/// <summary>
	/// Reads the model's structure and definition; the access mode is that of the native API, whose
	/// models this replacement only reads. Throws when the file is not there.
	/// </summary>
	public BlockModel(string file, int accessMode)
	{
		m_table = new DbTextWrapper();
		if (!m_table.InitFile(file))
		{
			m_table.Dispose();
			throw new FileNotFoundException("Block model not found.", file);
		}
		m_origin = ToPoint(m_table.GetProperty("origin"), 0);
		double[] rotation = m_table.GetProperty("rotation") ?? new double[3];
		RotationDefinition = new RotationDefinition(rotation[0], rotation[1], rotation[2]);
		double[] extents = m_table.GetProperty("extents") ?? new double[6];
		m_extentsMin = ToPoint(extents, 0);
		m_extentsMax = ToPoint(extents, 3);
		int count = m_table.Structure.GetFieldCount();
		for (int i = 0; i < count; i++)
		{
			using CDbTextFieldWrapper field = m_table.Structure.GetField(i);
			m_structure.Add(new BlockModelField(field.GetAttributeType(), field.GetName(), field.GetIndex(), field.GetPrecision()));
		}
	}

	public RotationDefinition RotationDefinition { get; }

	public Point3D ExtentsMin => InSpace(m_extentsMin);

	public Point3D ExtentsMax => InSpace(m_extentsMax);

	public bool IsOpen => m_table != null && m_table.DbIsOpen();

	public bool IsHalfOpen => m_halfOpen;

	/// <summary>
	/// The record enumeration is on, or -1 before the first.
	/// </summary>
	public int CurrentRecord => m_current;

	public IList<BlockModelField> GetStructure() => m_structure;

	public void PushCoordinateSpace(CoordinateSpaceType space) => m_spaces.Push(space);

	public void SetCoordFieldNames(string x, string y, string z)
	{
		m_coordNames = new[] { x, y, z };
	}

	/// <summary>
	/// Opens the records for reading, finding the coordinate fields by name.
	/// </summary>
	public void HalfOpen()
	{
		for (int i = 0; i < 3; i++)
		{
			m_coordIds[i] = m_structure.FindIndex(f => f.FieldName == m_coordNames[i]);
		}
		m_halfOpen = true;
		m_current = -1;
	}

	/// <summary>
	/// Starts an enumeration; from the start puts it before the first record.
	/// </summary>
	public void EnumerateRecords(bool fromStart)
	{
		if (!m_halfOpen)
		{
			throw new InvalidOperationException("The block model is not open.");
		}
		if (fromStart)
		{
			m_current = -1;
		}
	}

	/// <summary>
	/// Moves to the next record, loading its values when asked and skipping records whose values
	/// are all blank when asked; false past the last.
	/// </summary>
	public bool NextRecord(bool loadValues, bool skipEmpty)
	{
		while (++m_current < m_table.GetTotalRecords())
		{
			if (!loadValues)
			{
				return true;
			}
			if (m_table.LoadRecord(m_current) && !(skipEmpty && m_structure.TrueForAll(f => m_table.GetString(f.ID).Length == 0)))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The field's value, or the invalid value when it is blank or not a number. A coordinate field
	/// reads in the current coordinate space.
	/// </summary>
	public double GetFieldDouble(int id, double invalidValue)
	{
		if (!double.TryParse(m_table.GetString(id), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
		{
			return invalidValue;
		}
		int axis = Array.IndexOf(m_coordIds, id);
		if (axis < 0 || Space == CoordinateSpaceType.LOCAL_SPACE || Array.IndexOf(m_coordIds, -1) >= 0)
		{
			return value;
		}
		Point3D world = ConvertToWorld(new Point3D(m_table.GetDouble(m_coordIds[0]), m_table.GetDouble(m_coordIds[1]), m_table.GetDouble(m_coordIds[2])));
		return axis == 0 ? world.X : axis == 1 ? world.Y : world.Z;
	}

	public int GetFieldInt(int id, int invalidValue)
	{
		string text = m_table.GetString(id);
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
		{
			return value;
		}
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double real) ? (int)real : invalidValue;
	}

	public string GetFieldString(int id, string invalidValue)
	{
		string text = m_table.GetString(id);
		return text.Length == 0 ? invalidValue : text;
	}

	/// <summary>
	/// A local point rotated about X, then Y, then Z, and moved to the model origin.
	/// </summary>
	public Point3D ConvertToWorld(Point3D local)
	{
		double x = local.X, y = local.Y, z = local.Z;
		double a = RotationDefinition.RotationXDeg * Math.PI / 180;
		(y, z) = (y * Math.Cos(a) - z * Math.Sin(a), y * Math.Sin(a) + z * Math.Cos(a));
		a = RotationDefinition.RotationYDeg * Math.PI / 180;
		(x, z) = (x * Math.Cos(a) + z * Math.Sin(a), z * Math.Cos(a) - x * Math.Sin(a));
		a = RotationDefinition.RotationZDeg * Math.PI / 180;
		(x, y) = (x * Math.Cos(a) - y * Math.Sin(a), x * Math.Sin(a) + y * Math.Cos(a));
		return new Point3D(m_origin.X + x, m_origin.Y + y, m_origin.Z + z);
	}

	protected CoordinateSpaceType Space => m_spaces.Count > 0 ? m_spaces.Peek() : CoordinateSpaceType.WORLD_SPACE;

	protected Point3D InSpace(Point3D local) => Space == CoordinateSpaceType.LOCAL_SPACE ? local : ConvertToWorld(local);

	static Point3D ToPoint(double[] values, int start) => values == null ? default : new Point3D(values[start], values[start + 1], values[start + 2]);

	public void Dispose()
	{
		m_table?.Dispose();
		m_table = null;
		GC.SuppressFinalize(this);
	}
}
