namespace SoldeTec;

public partial class TriangulationAttributeWrapper
{
	/// <summary>
	/// Release precedes freeing the 8-byte block; nulling the pointer makes a second call a no-op.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			TriStore.CTriangulationAttribute* unmanaged = m_instance;
			Module1.TriangulationAttributeRelease(unmanaged);
			Module1.delete(unmanaged, 8ul);
			m_instance = null;
		}
	}
}
