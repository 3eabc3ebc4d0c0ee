// Stand-in for the native TriStore structs the wrappers hold pointers to (see Module1.cs): opaque
// blocks of the native sizes; a NativeHandleData block holds the store pointer it shares.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TriStore
{
	[StructLayout(LayoutKind.Sequential, Size = 1232)]
	[NativeCppClass]
	public struct Triangulation
	{
		private long m_data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 104)]
	[NativeCppClass]
	public struct CMMTriAttributeValue
	{
		public enum Type
		{
			Empty = 0,
			Number = 1,
			Text = 2
		}

		private long m_data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	public struct CMMTristore
	{
		private long m_data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	public struct CTriangulationAttribute
	{
		private long m_data;
	}

	/// <summary>Validation flags; a triangulation's state may combine them.</summary>
	public enum EMmTriangulationValidationState
	{
		NotValidated = 0,
		Valid = 1,
		Open = 2,
		SelfIntersecting = 4,
		Inconsistent = 8
	}
}

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	public struct NativeHandleData
	{
		private long m_data;
	}
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct NativeBlock
{
	private long m_data;
}
