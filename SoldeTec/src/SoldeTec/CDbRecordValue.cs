using System;

namespace SoldeTec;

/// <summary>
/// Wraps one field value read from a record, with an optional display string; disposing also
/// disposes the held value when it implements IDisposable.
/// </summary>
public class CDbRecordValue : IDisposable
{
	protected object m_value;
	protected string m_stringValue;

	/// <summary>
	/// The string form stays null when only the typed value is supplied, as GetRecordObject does.
	/// </summary>
	internal CDbRecordValue(object value)
	{
		m_value = value;
		m_stringValue = null;
	}

	internal CDbRecordValue(object value, string stringValue)
	{
		m_value = value;
		m_stringValue = stringValue;
	}

	~CDbRecordValue()
	{
		CleanUp();
	}

	public object ObjectValue => m_value;

	public string StringValue => m_stringValue;

	/// <summary>
	/// Safe to call twice: each member is nulled after release, so the finalizer after an explicit
	/// Dispose finds nothing to free.
	/// </summary>
	protected void CleanUp()
	{
		if (m_value != null)
		{
			IDisposable id = m_value as IDisposable;
			if (id != null)
			{
				id.Dispose();
			}
			m_value = null;
		}

		if (null != m_stringValue)
		{
			m_stringValue = null;
		}
	}

	/// <summary>
	/// Both branches run the same cleanup, so the finalizer path also disposes the held value.
	/// </summary>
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
#pragma warning disable CA1063 // Implement IDisposable Correctly
	public void Dispose()
#pragma warning restore CA1063 // Implement IDisposable Correctly
	{
		// Dispose must run before SuppressFinalize so the object stays reachable until cleanup is
		// done.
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
