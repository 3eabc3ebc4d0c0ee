/*
 * Opaque 160-byte native field block; ReleaseField only forwards a pointer to the native field
 * release routine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DbText;

[StructLayout(LayoutKind.Sequential, Size = 160)]
[UnsafeValueType]
[NativeCppClass]
public struct CDbTextField
{
	private long m_data;

	[SpecialName]
	public static unsafe void ReleaseField(CDbTextField* field)
	{
		Module1.DbTextFieldRelease(field);
	}
}
