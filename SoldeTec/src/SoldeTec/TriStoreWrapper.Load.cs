using System;

namespace SoldeTec;

public partial class TriStoreWrapper
{
	/// <summary>
	/// Opens the TriStore file; throws when it is not there.
	/// </summary>
	public unsafe TriStoreWrapper(string fileName)
	{
		m_instance = new NativeHandle(Module1.TriStoreOpen(fileName));
	}

	/// <summary>
	/// A copy of the named triangulation: whole, or its properties only (data only, no points or
	/// triangles). Throws for a name the store does not hold.
	/// </summary>
	public TriangulationWrapper LoadTriangulation(string name, bool whole)
	{
		return Load(name, 0, whole, "named " + name);
	}

	public TriangulationWrapper LoadTriangulation(int id, bool whole)
	{
		return Load(null, id, whole, "with id " + id);
	}

	/// <summary>
	/// Declares a user attribute with a default value (none when null); false when the name is taken
	/// or the default does not suit the type. The store is written when the wrapper is cleaned up.
	/// </summary>
	public unsafe bool AddUserAttribute(string name, LanbedexObjectDescription.AttributeDefinitionType spryType, int precision, LanbedexObjectDescription.AttributeFormatType formatType, string defaultValue)
	{
		bool added = Module1.TriStoreAddAttribute(Store(), name, spryType, precision, formatType, defaultValue);
		if (added)
		{
			m_update++;
		}
		GC.KeepAlive(this);
		return added;
	}

	/// <summary>
	/// The named user attribute, which the caller disposes; throws for a name the store does not hold.
	/// </summary>
	public unsafe TriAttributeWrapper GetUserAttribute(string name)
	{
		TriStore.CMMTristore* store = Store();
		TriStore.CMMTriAttribute* attribute = (TriStore.CMMTriAttribute*)Module1.@new(72ul);
		if (!Module1.TriStoreGetAttribute(store, name, attribute))
		{
			Module1.delete(attribute, 72ul);
			throw new ArgumentException("The TriStore has no user attribute named " + name + ".", nameof(name));
		}
		GC.KeepAlive(this);
		return new TriAttributeWrapper(attribute);
	}

	/// <summary>
	/// Writes the store when attributes were added since it was opened.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_update != 0 && m_instance.get() != null && m_instance.op_MemberSelection() != null)
		{
			Module1.TriStoreSave(m_instance.op_MemberSelection());
			m_update = 0;
		}
	}

	unsafe TriangulationWrapper Load(string name, int id, bool whole, string what)
	{
		TriStore.CMMTristore* store = Store();
		TriangulationWrapper triangulation = new TriangulationWrapper();
		if (!Module1.TriStoreLoadTriangulation(store, name, id, whole, triangulation.Instance))
		{
			triangulation.Dispose();
			throw new ArgumentException("The TriStore holds no triangulation " + what + ".");
		}
		GC.KeepAlive(this);
		return triangulation;
	}

	unsafe TriStore.CMMTristore* Store()
	{
		if (m_instance.get() == null)
		{
			throw new ObjectDisposedException(nameof(TriStoreWrapper));
		}
		return m_instance.op_MemberSelection();
	}
}
