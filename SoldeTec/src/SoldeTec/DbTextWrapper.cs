/*
 * Wraps a native text-database object held by pointer in m_instance. The constructors allocate and
 * construct it, the other methods forward to Module1 calls on it, and CleanUp closes, releases and
 * frees it. Reading works through a current-record position: DbTextGotoRecord moves it,
 * GetCurrentRecord loads the record at that position, and the typed getters are called only after
 * that. GetRecord and GetRecordObject build one dictionary per record from m_fieldList, converting
 * each field by its attribute type. A GC.KeepAlive after each native call keeps the finalizer from
 * freeing the native object while the call is still running.
 */
using System;
using System.Collections.Generic;
using DbText;

namespace SoldeTec;

public partial class DbTextWrapper : IDisposable
{
	/// <summary>
	/// Builds the native object the same way as the parameterless constructor, then passes the name
	/// to InitFile, which runs only after m_instance is set.
	/// </summary>
	public unsafe DbTextWrapper(string name)
	{
		// The 208-byte size must match the size passed to delete in the catch below and in
		// CleanUp.
		DbText.CDbText* unmanaged = (DbText.CDbText*)Module1.@new(208ul);
		try
		{
			if (unmanaged != null)
			{
				// Constructs the native object in place inside the raw block and keeps the pointer
				// that construction returns.
				m_instance = Module1.DbTextConstruct(unmanaged);
			}
			else
			{
				// If allocation returns null, m_instance stays null and CleanUp has nothing to
				// free.
				m_instance = null;
			}
		}
		catch
		{
			// When construction throws, no constructed object exists to release, so only the raw
			// block is freed before the exception goes on to the caller.
			Module1.delete(unmanaged, 208ul);
			throw;
		}
		InitFile(name);
	}

	public unsafe DbTextWrapper()
	{
		DbText.CDbText* unmanaged = (DbText.CDbText*)Module1.@new(208ul);
		try
		{
			if (unmanaged != null)
			{
				m_instance = Module1.DbTextConstruct(unmanaged);
			}
			else
			{
				m_instance = null;
			}
		}
		catch
		{
			Module1.delete(unmanaged, 208ul);
			throw;
		}
	}

	/// <summary>
	/// Frees the native object when Dispose was never called.
	/// </summary>
	~DbTextWrapper()
	{
		CleanUp();
	}

	/// <summary>
	/// Moves the native position back to record 0.
	/// </summary>
	public unsafe void ResetIterations()
	{
		Module1.DbTextSetPosition(m_instance, 0);
		GC.KeepAlive(this);
	}

	public unsafe int GetCurrentRecordPosition()
	{
		int returnValue = Module1.DbTextGetPosition(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// The jump reports nothing by itself, so only the read at the new position decides the result.
	/// </summary>
	public unsafe bool LoadRecord(int index)
	{
		Module1.DbTextGotoRecord(m_instance, index);
		GC.KeepAlive(this);
		return GetCurrentRecord();
	}

	public unsafe bool DbIsOpen()
	{
		bool returnValue = Module1.DbTextIsOpen(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe bool Flush()
	{
		bool returnValue = Module1.DbTextFlush(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe bool Close()
	{
		bool returnValue = Module1.DbTextClose(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe bool AddRecord()
	{
		bool returnValue = Module1.DbTextAddRecord(m_instance, null);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe void SetInteger(int fieldId, int value)
	{
		Module1.DbTextSetInteger(m_instance, fieldId, value, null);
		GC.KeepAlive(this);
	}

	public unsafe void SetDouble(int fieldId, double value)
	{
		Module1.DbTextSetDouble(m_instance, fieldId, value, null);
		GC.KeepAlive(this);
	}

	public unsafe void SetSingle(int fieldId, float value)
	{
		Module1.DbTextSetSingle(m_instance, fieldId, value, null);
		GC.KeepAlive(this);
	}

	public unsafe void SetLong(int fieldId, int value)
	{
		Module1.DbTextSetLong(m_instance, fieldId, value, null);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Returns null when the record at index can't be read. Otherwise each field wrapper maps to a
	/// value holding both the typed reading and the field's text form. For example, a Single field
	/// whose GetIndex is 3 gets GetDouble(3) as ObjectValue and GetString(3) as StringValue. A
	/// field whose attribute type matches none of the branches is left out.
	/// </summary>
	public unsafe Dictionary<CDbTextFieldWrapper, CDbRecordValue> GetRecord(int index)
	{
		Module1.DbTextGotoRecord(m_instance, index);
		GC.KeepAlive(this);
		if (!GetCurrentRecord())
		{
			return null;
		}
		Dictionary<CDbTextFieldWrapper, CDbRecordValue> dictionary = new Dictionary<CDbTextFieldWrapper, CDbRecordValue>();
		foreach (CDbTextFieldWrapper current in m_fieldList)
		{
			// A wrapper that is already a key is skipped, so its first entry stays.
			if (dictionary.ContainsKey(current))
			{
				continue;
			}
			current.GetName();
			LanbedexObjectDescription.AttributeDefinitionType attributeType = current.GetAttributeType();
			if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Real)
			{
				dictionary.Add(current, new CDbRecordValue(GetDouble(current.GetIndex()), GetString(current.GetIndex())));
			}
			else if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Text)
			{
				dictionary.Add(current, new CDbRecordValue(GetString(current.GetIndex()), GetString(current.GetIndex())));
			}
			else if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Integer)
			{
				dictionary.Add(current, new CDbRecordValue(GetInteger(current.GetIndex()), GetString(current.GetIndex())));
			}
			else if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Boolean)
			{
				dictionary.Add(current, new CDbRecordValue(GetBoolean(current.GetIndex()), GetString(current.GetIndex())));
			}
			else if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Short)
			{
				// Short and Long are read through GetInteger, like Integer; Single and Numeric go
				// through GetDouble, like Real.
				dictionary.Add(current, new CDbRecordValue(GetInteger(current.GetIndex()), GetString(current.GetIndex())));
			}
			else if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Long)
			{
				dictionary.Add(current, new CDbRecordValue(GetInteger(current.GetIndex()), GetString(current.GetIndex())));
			}
			else if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Single)
			{
				dictionary.Add(current, new CDbRecordValue(GetDouble(current.GetIndex()), GetString(current.GetIndex())));
			}
			else if (attributeType == LanbedexObjectDescription.AttributeDefinitionType.Numeric)
			{
				dictionary.Add(current, new CDbRecordValue(GetDouble(current.GetIndex()), GetString(current.GetIndex())));
			}
		}
		GC.KeepAlive(this);
		return dictionary;
	}

	/// <summary>
	/// Walks the fields like GetRecord but keys each value by the name at the same position in
	/// m_fieldNames, so that list needs at least as many entries as m_fieldList. The values are
	/// built without a text form, so their StringValue is null.
	/// </summary>
	public unsafe Dictionary<string, CDbRecordValue> GetRecordObject(int index)
	{
		Module1.DbTextGotoRecord(m_instance, index);
		GC.KeepAlive(this);
		if (!GetCurrentRecord())
		{
			return null;
		}
		Dictionary<string, CDbRecordValue> dictionary = new Dictionary<string, CDbRecordValue>();
		for (int i = 0; i < m_fieldList.Count; i++)
		{
			CDbTextFieldWrapper field = m_fieldList[i];
			string name = m_fieldNames[i];
			// When two fields share a name, only the first one is kept.
			if (dictionary.ContainsKey(name))
			{
				continue;
			}
			switch (field.GetAttributeType())
			{
			case LanbedexObjectDescription.AttributeDefinitionType.Single:
				dictionary.Add(name, new CDbRecordValue(GetDouble(field.GetIndex())));
				break;
			case LanbedexObjectDescription.AttributeDefinitionType.Real:
				dictionary.Add(name, new CDbRecordValue(GetDouble(field.GetIndex())));
				break;
			case LanbedexObjectDescription.AttributeDefinitionType.Text:
				dictionary.Add(name, new CDbRecordValue(GetString(field.GetIndex())));
				break;
			case LanbedexObjectDescription.AttributeDefinitionType.Integer:
				dictionary.Add(name, new CDbRecordValue(GetInteger(field.GetIndex())));
				break;
			case LanbedexObjectDescription.AttributeDefinitionType.Boolean:
				dictionary.Add(name, new CDbRecordValue(GetBoolean(field.GetIndex())));
				break;
			case LanbedexObjectDescription.AttributeDefinitionType.Short:
				dictionary.Add(name, new CDbRecordValue(GetInteger(field.GetIndex())));
				break;
			case LanbedexObjectDescription.AttributeDefinitionType.Long:
				dictionary.Add(name, new CDbRecordValue(GetInteger(field.GetIndex())));
				break;
			case LanbedexObjectDescription.AttributeDefinitionType.Numeric:
				dictionary.Add(name, new CDbRecordValue(GetDouble(field.GetIndex())));
				break;
			}
		}
		GC.KeepAlive(this);
		return dictionary;
	}

	public unsafe Dictionary<int, Dictionary<CDbTextFieldWrapper, CDbRecordValue>> GetRecords()
	{
		// Counts the records and hands that count to the GetRecords overload that takes one.
		int totalRecords = Module1.DbTextGetCount(m_instance);
		GC.KeepAlive(this);
		return GetRecords(totalRecords);
	}

	public unsafe int GetTotalRecords()
	{
		int returnValue = Module1.DbTextGetCount(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public CDbTextStructureWrapper Structure => m_structure;

	internal unsafe DbText.CDbText* Instance => m_instance;

	protected unsafe DbText.CDbText* m_instance;

	protected CDbTextStructureWrapper m_structure;

	/// <summary>
	/// Field wrappers walked by GetRecord and GetRecordObject, each read by its attribute type at
	/// its GetIndex.
	/// </summary>
	protected List<CDbTextFieldWrapper> m_fieldList;

	/// <summary>
	/// Names matched to m_fieldList by position.
	/// </summary>
	protected List<string> m_fieldNames;

	/// <summary>
	/// Reads the record at an explicit index without moving the position first.
	/// </summary>
	protected unsafe bool DBGetRec(int index)
	{
		bool returnValue = Module1.DbTextGetRecord(m_instance, index, null, null);
		GC.KeepAlive(this);
		return returnValue;
	}

	protected unsafe void GotoRecord(int index)
	{
		Module1.DbTextGotoRecord(m_instance, index);
		GC.KeepAlive(this);
	}

	protected unsafe bool GetCurrentRecord()
	{
		// Reads the native position first, then loads the record at that position.
		bool returnValue = Module1.DbTextGetRecord(m_instance, Module1.DbTextGetPosition(m_instance), null, null);
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// Closes the native object if it is still open, then releases and frees it. It clears
	/// m_instance afterwards, so a later call does nothing.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			if (Module1.DbTextIsOpen(m_instance))
			{
				Module1.DbTextClose(m_instance);
			}

			DbText.CDbText* unmanaged = m_instance;
			if (null != unmanaged)
			{
				Module1.DbTextRelease(unmanaged);
				// This size matches the 208 bytes allocated in both constructors.
				Module1.delete(unmanaged, 208ul);
			}

			m_instance = null;
		}
	}

	/// <summary>
	/// Both branches call CleanUp, so Dispose and the finalizer do the same work.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			CleanUp();
		}
		else
		{
			// Execute cleanup - will call a virtual on the unmanaged object
			// I don't want this to be a virtual - the finalizer calls this!
			CleanUp();
		}
	}

	#region IDisposable Members

	// This IDisposable implementation is for "controlled unmanaged resource disposal", 
	// not to be confused with "controlled garbage collection" (yikes)

	// Do not make this method virtual.  
	// A derived class should not be allowed to override this method.
	public void Dispose()
	{
		Dispose(true);

		// This object will be cleaned up by the Dispose method.
		// Therefore, you should call GC.SupressFinalize to
		// take this object off the finalization queue 
		// and prevent finalization code for this object
		// from executing a second time.
		GC.SuppressFinalize(this);
		//make sure we clean up
		GC.KeepAlive(this);
	}
	#endregion IDisposable Members
}
