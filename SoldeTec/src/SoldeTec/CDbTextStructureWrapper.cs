using System;
using DbText;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace SoldeTec;

/// <summary>
/// A disposable object, which when disposed, performs clean-up of the unmanaged instance (inlcuding deletion).
/// </summary>
public class CDbTextStructureWrapper : IDisposable
{
	protected unsafe DbText.CDbTextStructure* m_instance;

	/// <summary>
	/// The 40-byte block is freed here only if setup throws; otherwise CleanUp frees it.
	/// </summary>
	public unsafe CDbTextStructureWrapper()
	{
		CDbTextStructure* unmanaged = (CDbTextStructure*)Module1.@new(40ul);
		try
		{
			if (unmanaged != null)
			{
				m_instance = Module1.DbTextStructureConstruct(unmanaged);
			}
			else
			{
				m_instance = null;
			}
		}
		catch
		{
			Module1.delete(unmanaged, 40ul);
			throw;
		}
	}

	/// <summary>
	/// Returns the raw pointer without keeping the wrapper alive; callers must hold a reference
	/// while they use it.
	/// </summary>
	internal unsafe DbText.CDbTextStructure* GetInstance()
	{
		return m_instance;
	}

	public unsafe int GetFieldCount()
	{
		int returnValue = Module1.DbTextStructureGetCount(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// A new wrapper of the field at the index, which the caller disposes; throws for an index out
	/// of range.
	/// </summary>
	public unsafe CDbTextFieldWrapper GetField(int index)
	{
		CDbTextField* unmanaged = (CDbTextField*)Module1.@new(160ul);
		try
		{
			Module1.DbTextStructureGetField(m_instance, index, unmanaged);
		}
		catch
		{
			Module1.delete(unmanaged, 160ul);
			throw;
		}
		GC.KeepAlive(this);
		return new CDbTextFieldWrapper(unmanaged);
	}

	unsafe ~CDbTextStructureWrapper()
	{
		CleanUp();
	}

	/// <summary>
	/// Release before freeing the 40-byte block; the nulled pointer makes later calls no-ops.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			DbText.CDbTextStructure* unmanaged = m_instance;
			Module1.DbTextStructureRelease(unmanaged);
			Module1.delete(unmanaged, 40ul);
			m_instance = null;
		}
	}

	protected virtual void Dispose(bool disposing)
	{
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
