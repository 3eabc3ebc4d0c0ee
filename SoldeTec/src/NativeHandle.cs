using System;

/// <summary>
/// A shared handle to a native TriStore: each handle holds a share, and the last share released
/// frees the store.
/// </summary>
public sealed partial class NativeHandle
{
	internal unsafe NativeHandle(TriStore.CMMTristore* store)
	{
		pPtr = (std.NativeHandleData*)Module1.@new(16ul);
		Module1.NativeHandleInit(pPtr, store);
	}

	/// <summary>
	/// A second handle sharing the other's store.
	/// </summary>
	internal unsafe NativeHandle(NativeHandle other) : this(other.op_MemberSelection())
	{
		GC.KeepAlive(other);
	}

	/// <summary>
	/// Releases this handle's share and its block; later calls do nothing.
	/// </summary>
	public unsafe void Cleanup()
	{
		if (pPtr != null)
		{
			Module1.NativeHandleReset(pPtr);
			Module1.delete(pPtr, 16ul);
			pPtr = null;
		}
	}
}
