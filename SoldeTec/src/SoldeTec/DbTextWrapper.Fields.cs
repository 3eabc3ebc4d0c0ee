using System;
using System.Collections.Generic;

namespace SoldeTec;

public partial class DbTextWrapper
{
	/// <summary>
	/// Opens the named table and takes its structure and field list; false when the file is not there,
	/// which leaves the table closed with no fields.
	/// </summary>
	public unsafe bool InitFile(string name)
	{
		bool opened = Module1.DbTextOpen(m_instance, name);
		m_structure?.Dispose();
		m_structure = new CDbTextStructureWrapper();
		Module1.DbTextGetStructure(m_instance, m_structure.GetInstance());
		m_fieldList = new List<CDbTextFieldWrapper>();
		m_fieldNames = new List<string>();
		int count = m_structure.GetFieldCount();
		for (int i = 0; i < count; i++)
		{
			CDbTextFieldWrapper field = m_structure.GetField(i);
			m_fieldList.Add(field);
			m_fieldNames.Add(field.GetName());
		}
		GC.KeepAlive(this);
		return opened;
	}

	public unsafe double GetDouble(int fieldId)
	{
		double returnValue = Module1.DbTextGetDouble(m_instance, fieldId);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe string GetString(int fieldId)
	{
		string returnValue = Module1.DbTextGetString(m_instance, fieldId);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe int GetInteger(int fieldId)
	{
		int returnValue = Module1.DbTextGetInteger(m_instance, fieldId);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe bool GetBoolean(int fieldId)
	{
		bool returnValue = Module1.DbTextGetBoolean(m_instance, fieldId);
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// The first count records by index; a record that cannot be read is left out.
	/// </summary>
	public Dictionary<int, Dictionary<CDbTextFieldWrapper, CDbRecordValue>> GetRecords(int count)
	{
		var records = new Dictionary<int, Dictionary<CDbTextFieldWrapper, CDbRecordValue>>();
		for (int i = 0; i < count; i++)
		{
			Dictionary<CDbTextFieldWrapper, CDbRecordValue> record = GetRecord(i);
			if (record != null)
			{
				records.Add(i, record);
			}
		}
		return records;
	}

	/// <summary>
	/// A property of the table file (block models keep origin, rotation and extents so); null when absent.
	/// </summary>
	internal unsafe double[] GetProperty(string key)
	{
		double[] returnValue = Module1.DbTextGetProperty(m_instance, key);
		GC.KeepAlive(this);
		return returnValue;
	}
}
