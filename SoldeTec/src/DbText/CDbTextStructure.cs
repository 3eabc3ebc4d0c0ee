/*
 * Opaque 40-byte native structure block; ReleaseStructure only forwards a pointer to the native
 * structure release routine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DbText;

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
public struct CDbTextStructure
{
	private long m_data;

	[SpecialName]
	public static unsafe void ReleaseStructure(CDbTextStructure* structure)
	{
		Module1.DbTextStructureRelease(structure);
	}
}
