using System;
using System.Globalization;

using DbText;

namespace SoldeTec;

/// <summary>
/// A disposable object, which when disposed, performs clean-up of the unmanaged instance (inlcuding deletion).
/// </summary>
public partial class CDbTextFieldWrapper : IDisposable
{
	protected unsafe DbText.CDbTextField* m_instance;
	protected LanbedexObjectDescription.AttributeFormatType m_formatType;

	public unsafe int GetPrecision()
	{
		int returnValue = Module1.DbTextFieldGetPrecision(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe int GetWidth()
	{
		int returnValue = Module1.DbTextFieldGetWidth(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe int GetOffset()
	{
		int returnValue = Module1.DbTextFieldGetOffset(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe int GetIndex()
	{
		int returnValue = Module1.DbTextFieldGetIndex(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe int GetType()
	{
		int returnValue = Module1.DbTextFieldGetType(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe LanbedexObjectDescription.AttributeDefinitionType GetAttributeType()
	{
		LanbedexObjectDescription.AttributeDefinitionType returnValue = LanbedexObjectDescription.AttributeTypeFromDbTextType(Module1.DbTextFieldGetType(m_instance));
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// Unlike the definition wrapper, a null format returns the unit label alone, and both may be
	/// null.
	/// </summary>
	public unsafe string GetFormatAndUnitString(System.Globalization.CultureInfo culture)
	{
		int precision = Module1.DbTextFieldGetPrecision(m_instance);

		string format = LanbedexObjectDescription.GetFormatString(m_formatType, precision, culture);

		string unitLabel = GetUnitLabel();

		if (format == null)
		{
			GC.KeepAlive(this);
			return unitLabel;
		}

		if (unitLabel != null)
		{
			unitLabel = format + " " + unitLabel;
			GC.KeepAlive(this);
			return unitLabel;
		}
		else
		{
			GC.KeepAlive(this);
			return format;
		}
	}

	public unsafe void SetPrecision(int precision)
	{
		Module1.DbTextFieldSetPrecision(m_instance, precision);
		GC.KeepAlive(this);
	}

	public unsafe void SetOffset(int offset)
	{
		Module1.DbTextFieldSetOffset(m_instance, offset);
		GC.KeepAlive(this);
	}

	public unsafe void SetIndex(int index)
	{
		Module1.DbTextFieldSetIndex(m_instance, index);
		GC.KeepAlive(this);
	}

	public unsafe void SetType(int type)
	{
		Module1.DbTextFieldSetType(m_instance, type);
		GC.KeepAlive(this);
	}

	unsafe ~CDbTextFieldWrapper()
	{
		CleanUp();
	}

	/// <summary>
	/// Release must precede delete of the 160-byte block; nulling the pointer guards against a
	/// second free.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			DbText.CDbTextField* unmanaged = m_instance;
			Module1.DbTextFieldRelease(unmanaged);
			Module1.delete(unmanaged, 160ul);
			m_instance = null;
		}
	}

	protected virtual void Dispose(bool disposing)
	{
		// Execute cleanup - will call a virtual on the unmanaged object
		// I don't want this to be a virtual - the finalizer calls this!
		if (disposing)
		{
			CleanUp();
		}
		else
		{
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
