using System;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace SoldeTec;

/// <summary>
/// Owns one 968-byte native triangulation structure, destroyed and freed once.
/// </summary>
public class TriangulationStructureWrapper : IDisposable
{
	internal unsafe TriStore.CTriangulationStructure* Instance => m_instance;

	protected unsafe TriStore.CTriangulationStructure* m_instance;

	~TriangulationStructureWrapper()
	{
		CleanUp();
	}

	/// <summary>
	/// Destroy must run before delete, which only frees memory; nulling stops a second free.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			TriStore.CTriangulationStructure* unmanaged = m_instance;
			Module1.TriangulationStructureDestroy(unmanaged);
			Module1.delete(unmanaged, 968ul);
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
