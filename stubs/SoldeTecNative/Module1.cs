// Stand-in for the native library behind SoldeTec's Module1 (DbText tables, TriStore triangulations,
// block models): a managed replacement compiled into SoldeTec.csproj. The wrappers' native structs are
// opaque blocks that @new/delete hand out; the first 8 bytes of a block hold a GCHandle to the
// managed object that does the work.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
	public static void* @new(ulong size) => NativeMemory.AllocZeroed((nuint)size);

	public static void delete(void* block, ulong size) => NativeMemory.Free(block);

	static void Attach(void* block, object target)
	{
		*(IntPtr*)block = GCHandle.ToIntPtr(GCHandle.Alloc(target));
	}

	static T Get<T>(void* block) where T : class
	{
		if (block == null || *(IntPtr*)block == IntPtr.Zero)
		{
			throw new ObjectDisposedException(typeof(T).Name);
		}
		return (T)GCHandle.FromIntPtr(*(IntPtr*)block).Target;
	}

	static void Detach(void* block)
	{
		if (block != null && *(IntPtr*)block != IntPtr.Zero)
		{
			GCHandle.FromIntPtr(*(IntPtr*)block).Free();
			*(IntPtr*)block = IntPtr.Zero;
		}
	}
}
