// Stand-in for the native DbText structs the wrappers hold pointers to (see Module1.cs): opaque
// blocks of the native sizes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DbText;

[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
public struct CDbText
{
	private long m_data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
public struct CDbTextRecord
{
	private long m_data;
}
