using System;

namespace SoldeTec;

/// <summary>
/// Owns one native attribute value; the pointer is destroyed and freed on dispose or finalization.
/// </summary>
public class TriAttributeValueWrapper : IDisposable
{
	public enum AttibuteValueType
	{
		Empty = 0,
		Number = 1,
		Text = 2
	}

	internal unsafe TriStore.CMMTriAttributeValue* Instance => m_instance;
	protected unsafe TriStore.CMMTriAttributeValue* m_instance;

	/// <summary>
	/// Takes ownership of a 104-byte value block.
	/// </summary>
	internal unsafe TriAttributeValueWrapper(TriStore.CMMTriAttributeValue* instance)
	{
		m_instance = instance;
	}

	~TriAttributeValueWrapper()
	{
		CleanUp();
	}

	/// <summary>
	/// Hides object.GetType; the cast relies on the native enum numbering matching Empty, Number
	/// and Text as 0, 1 and 2.
	/// </summary>
	public unsafe AttibuteValueType GetType()
	{
		TriStore.CMMTriAttributeValue.Type returnValue = Module1.AttributeValueGetType(m_instance);
		// Keeps the wrapper alive until the native call returns, so the finalizer cannot free
		// m_instance mid-call.
		GC.KeepAlive(this);
		return (AttibuteValueType)returnValue;
	}

	public unsafe bool Empty()
	{
		bool returnValue = Module1.AttributeValueIsNull(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe bool IsDefault()
	{
		bool returnValue = Module1.AttributeValueIsSet(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe double AsDouble()
	{
		double returnValue = Module1.AttributeValueGetDouble(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// The text, or a number in invariant form; null when empty.
	/// </summary>
	public unsafe string AsString()
	{
		string returnValue = Module1.AttributeValueGetString(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// Destroy runs before delete because delete only frees the 104 bytes; nulling the pointer
	/// makes repeat calls no-ops.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			TriStore.CMMTriAttributeValue* unmanaged = m_instance;
			Module1.AttributeValueDestroy(unmanaged);
			Module1.delete(unmanaged, 104ul);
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
