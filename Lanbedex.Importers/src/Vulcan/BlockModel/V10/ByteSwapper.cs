/*
 * Reads multi-byte numbers stored in the opposite byte order to the host. Each method copies the
 * bytes in reverse into a scratch array of matching size, then decodes that array with
 * BitConverter in host order. The three scratch arrays belong to the instance and are reused by
 * every call, so calls on one instance must not overlap.
 */
using System;

namespace Lanbedex.Importers.Vulcan.BlockModel.V10;
internal class ByteSwapper {
    private byte[] _b2 = new byte[2];
    private byte[] _b4 = new byte[4];
    private byte[] _b8 = new byte[8];
    /// <summary>
    /// The length of target sets how many bytes are read. With startIdx 10 and a 4-byte target,
    /// endIdx is 13, so target[0]=buf[13] through target[3]=buf[10]. If buf ends before endIdx, an
    /// IndexOutOfRangeException is thrown.
    /// </summary>
    private void Reverse(byte[] target, byte[] buf, int startIdx) {
        int numBytes = target.Length;

        int endIdx = startIdx + numBytes - 1;
        for( int i = 0; i < numBytes; i++ ) {
            target[i] = buf[endIdx - i];
        }
    }
    public short SwapInt16(byte[] buf, int startIdx) {
        Reverse(_b2, buf, startIdx);
        return System.BitConverter.ToInt16(_b2, 0);
    }
    public int SwapInt32(byte[] buf, int startIdx) {
        Reverse(_b4, buf, startIdx);
        return System.BitConverter.ToInt32(_b4, 0);
    }
    public long SwapInt64(byte[] buf, int startIdx) {
        Reverse(_b8, buf, startIdx);
        return BitConverter.ToInt64(_b8, 0);
    }
    public ushort SwapUInt16(byte[] buf, int startIdx) {
        Reverse(_b2, buf, startIdx);
        return BitConverter.ToUInt16(_b2, 0);
    }
    public uint SwapUInt32(byte[] buf, int startIdx) {
        Reverse(_b4, buf, startIdx);
        return BitConverter.ToUInt32(_b4, 0);
    }
    public ulong SwapUInt64(byte[] buf, int startIdx) {
        Reverse(_b8, buf, startIdx);
        return BitConverter.ToUInt64(_b8, 0);
    }
    public float SwapSingle(byte[] buf, int startIdx) {
        Reverse(_b4, buf, startIdx);
        return BitConverter.ToSingle(_b4, 0);
    }
    public double SwapDouble(byte[] buf, int startIdx) {
        Reverse(_b8, buf, startIdx);
        return BitConverter.ToDouble(_b8, 0);
    }
}
