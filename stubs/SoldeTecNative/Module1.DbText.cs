// Stand-in for the native DbText functions (see Module1.cs). Each does what its wrapper callers use
// it for.
using System;
using System.Globalization;
using DbText;
using SoldeTecNative;

internal static unsafe partial class Module1
{
	static DbTextTable Table(CDbText* table) => Get<DbTextTable>(table);

	static DbTextField Field(CDbTextField* field) => Get<DbTextField>(field);

	public static CDbText* DbTextConstruct(CDbText* block)
	{
		Attach(block, new DbTextTable());
		return block;
	}

	public static void DbTextRelease(CDbText* table) => Detach(table);

	public static void DbTextRecordRelease(CDbTextRecord* record) => Detach(record);

	/// <summary>Opens the table file; false when it is not there.</summary>
	public static bool DbTextOpen(CDbText* table, string path) => Table(table).Open(path);

	public static bool DbTextIsOpen(CDbText* table) => Table(table).IsOpen;

	/// <summary>Writes the table to its file.</summary>
	public static bool DbTextFlush(CDbText* table) => Table(table).Save();

	/// <summary>Closes the table, writing pending changes first.</summary>
	public static bool DbTextClose(CDbText* table) => Table(table).Close();

	/// <summary>Appends a blank record and makes it current.</summary>
	public static bool DbTextAddRecord(CDbText* table, void* record) => Table(table).Add();

	public static int DbTextGetCount(CDbText* table) => Table(table).Records.Count;

	public static int DbTextGetPosition(CDbText* table) => Table(table).Position;

	public static void DbTextSetPosition(CDbText* table, int position) => Table(table).Position = position;

	public static void DbTextGotoRecord(CDbText* table, int index) => Table(table).Position = index;

	/// <summary>Reads the record at the index into the current record; false past the ends or when closed.</summary>
	public static bool DbTextGetRecord(CDbText* table, int index, void* record, void* status) => Table(table).Load(index);

	public static void DbTextSetInteger(CDbText* table, int field, int value, void* status) => Table(table).SetValue(field, value);

	public static void DbTextSetDouble(CDbText* table, int field, double value, void* status) => Table(table).SetValue(field, value);

	public static void DbTextSetSingle(CDbText* table, int field, float value, void* status) => Table(table).SetValue(field, value);

	public static void DbTextSetLong(CDbText* table, int field, int value, void* status) => Table(table).SetValue(field, value);

	public static string DbTextGetString(CDbText* table, int field) => Table(table).GetValue(field);

	public static double DbTextGetDouble(CDbText* table, int field)
	{
		double.TryParse(Table(table).GetValue(field), NumberStyles.Float, CultureInfo.InvariantCulture, out double value);
		return value;
	}

	public static int DbTextGetInteger(CDbText* table, int field)
	{
		string text = Table(table).GetValue(field);
		if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
		{
			value = (int)DbTextGetDouble(table, field);
		}
		return value;
	}

	public static bool DbTextGetBoolean(CDbText* table, int field)
	{
		string text = Table(table).GetValue(field);
		return text == "1" || (bool.TryParse(text, out bool value) && value);
	}

	/// <summary>A table property's numbers (block model origin, rotation, extents); null when absent.</summary>
	public static double[] DbTextGetProperty(CDbText* table, string key) => Table(table).GetProperty(key);

	/// <summary>Points the structure block at the table's field structure.</summary>
	public static void DbTextGetStructure(CDbText* table, CDbTextStructure* structure)
	{
		Detach(structure);
		Attach(structure, Table(table).Structure);
	}

	public static CDbTextStructure* DbTextStructureConstruct(CDbTextStructure* block)
	{
		Attach(block, new DbTextStructure());
		return block;
	}

	public static void DbTextStructureRelease(CDbTextStructure* structure) => Detach(structure);

	public static int DbTextStructureGetCount(CDbTextStructure* structure) => Get<DbTextStructure>(structure).Fields.Count;

	/// <summary>Points the field block at the structure's field; throws for an index out of range.</summary>
	public static void DbTextStructureGetField(CDbTextStructure* structure, int index, CDbTextField* field)
	{
		var fields = Get<DbTextStructure>(structure).Fields;
		if (index < 0 || index >= fields.Count)
		{
			throw new ArgumentOutOfRangeException(nameof(index), index, "no such field");
		}
		Attach(field, fields[index]);
	}

	public static void DbTextFieldRelease(CDbTextField* field) => Detach(field);

	public static string DbTextFieldGetName(CDbTextField* field) => Field(field).Name;

	public static string DbTextFieldGetUnit(CDbTextField* field) => Field(field).Unit;

	public static int DbTextFieldGetPrecision(CDbTextField* field) => Field(field).Precision;

	public static void DbTextFieldSetPrecision(CDbTextField* field, int precision) => Field(field).Precision = precision;

	public static int DbTextFieldGetWidth(CDbTextField* field) => Field(field).Width;

	public static int DbTextFieldGetOffset(CDbTextField* field) => Field(field).Offset;

	public static void DbTextFieldSetOffset(CDbTextField* field, int offset) => Field(field).Offset = offset;

	public static int DbTextFieldGetIndex(CDbTextField* field) => Field(field).Index;

	public static void DbTextFieldSetIndex(CDbTextField* field, int index) => Field(field).Index = index;

	public static int DbTextFieldGetType(CDbTextField* field) => Field(field).Type;

	public static void DbTextFieldSetType(CDbTextField* field, int type) => Field(field).Type = type;
}
