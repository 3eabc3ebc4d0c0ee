using System;
using DbText;

namespace SoldeTec;

/// <summary>
/// A disposable object, which when disposed, performs clean-up of the unmanaged instance (inlcuding deletion).
/// </summary>
public class CDbTextRecordWrapper : IDisposable
{
	protected unsafe DbText.CDbTextRecord* m_instance;

	~CDbTextRecordWrapper()
	{
		CleanUp();
	}

	/// <summary>
	/// Release precedes delete; the pointer is nulled afterwards so the finalizer and Dispose
	/// cannot free it twice.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			DbText.CDbTextRecord* unmanaged = m_instance;
			Module1.DbTextRecordRelease(unmanaged);
			Module1.delete(unmanaged, 40ul);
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
