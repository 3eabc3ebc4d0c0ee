using System.Runtime.InteropServices;

namespace msclr.interop;

internal partial class StringMarshaler
{
	/// <summary>
	/// Frees the copied string; a second call does nothing.
	/// </summary>
	public void FreeHandle()
	{
		Marshal.FreeHGlobal(_ip);
		_ip = 0;
	}
}
