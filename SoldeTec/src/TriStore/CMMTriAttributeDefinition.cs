/*
 * Opaque 8-byte native attribute-definition block; ReleaseInstance forwards its pointer to the
 * same native release routine that the wrapper's CleanUp calls.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TriStore;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
public struct CMMTriAttributeDefinition
{
	private long m_data;

	[SpecialName]
	public static unsafe void ReleaseInstance(CMMTriAttributeDefinition* instance)
	{
		Module1.AttributeDefinitionRelease(instance);
	}
}
