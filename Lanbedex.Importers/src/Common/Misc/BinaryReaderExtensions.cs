/*
 * Reads big-endian integers and floating-point values from a BinaryReader. Each method reads
 * exactly the value's byte count into a new buffer, reverses the buffer and decodes it with
 * BitConverter. BitConverter uses the host byte order, so the reversal gives the right value on a
 * little-endian machine.
 */
#nullable enable
using System;
using System.IO;

namespace Lanbedex.Importers.Common.Misc;

internal static class BinaryReaderExtensions
{
	internal static short ReadInt16BE(this BinaryReader br)
	{
		var data = new byte[2];
		br.Read(data, 0, 2);
		// Worked example: the stream bytes 0x01 0x02 become 0x02 0x01, which a little-endian
		// BitConverter decodes as 0x0102, that is 258.
		Array.Reverse(data);
		return BitConverter.ToInt16(data);
	}

	internal static int ReadInt32BE(this BinaryReader br)
	{
		var data = new byte[4];
		br.Read(data, 0, 4);
		Array.Reverse(data);
		return BitConverter.ToInt32(data);
	}

	internal static long ReadInt64BE(this BinaryReader br)
	{
		var data = new byte[8];
		br.Read(data, 0, 8);
		Array.Reverse(data);
		return BitConverter.ToInt64(data);
	}

	internal static ushort ReadUInt16BE(this BinaryReader br)
	{
		var data = new byte[2];
		br.Read(data, 0, 2);
		Array.Reverse(data);
		return BitConverter.ToUInt16(data);
	}

	internal static uint ReadUInt32BE(this BinaryReader br)
	{
		var data = new byte[4];
		br.Read(data, 0, 4);
		Array.Reverse(data);
		return BitConverter.ToUInt32(data);
	}

	internal static ulong ReadUInt64BE(this BinaryReader br)
	{
		var data = new byte[8];
		br.Read(data, 0, 8);
		Array.Reverse(data);
		return BitConverter.ToUInt64(data);
	}

	internal static float ReadSingleBE(this BinaryReader br)
	{
		var data = new byte[4];
		br.Read(data, 0, 4);
		Array.Reverse(data);
		return BitConverter.ToSingle(data);
	}

	internal static double ReadDoubleBE(this BinaryReader br)
	{
		var data = new byte[8];
		br.Read(data, 0, 8);
		Array.Reverse(data);
		return BitConverter.ToDouble(data);
	}
}
