/*
 * Wraps one fixed-size page of a block model file: an 8-byte header followed by 2048 data bytes,
 * held together in DataBuf. The caller fills DataBuf, and the Header property then lays the first
 * 8 bytes over the PageHeader struct to expose depth, type and data length. GetPageData copies the
 * bytes after the header into a typed array. Header is read fresh from DataBuf on each access, so
 * it always matches the buffer's current contents.
 */
using System;
using System.Runtime.InteropServices;

namespace Lanbedex.Importers.Vulcan.BlockModel;
internal class BMFPage {
    internal const int PageHeaderLengthBytes = 8; // Block model file page header length
    internal const int PageDataLengthBytes = 2048; // Block model file page data length
    /// <summary>
    /// Sized 8 + 2048 = 2056 bytes so that one read can fill header and data together.
    /// </summary>
    public byte[] DataBuf { get; } = new byte[PageHeaderLengthBytes+PageDataLengthBytes];
    /// <summary>
    /// The private bytes b0..b7 share storage with the public fields: depth is byte 0, type is byte
    /// 1, and dataLength overlays bytes 2 and 3 in the host's byte order.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct PageHeader {
        [FieldOffset(0)]
        private byte b0;
        [FieldOffset(1)]
        private byte b1;
        [FieldOffset(2)]
        private byte b2;
        [FieldOffset(3)]
        private byte b3;
        [FieldOffset(4)]
        private byte b4;
        [FieldOffset(5)]
        private byte b5;
        [FieldOffset(6)]
        private byte b6;
        [FieldOffset(7)]
        private byte b7;
        [FieldOffset(0)]
        public byte depth;
        [FieldOffset(1)]
        public byte type;
        [FieldOffset(2)]
        public ushort dataLength;
        internal VulcanDataType GetPageType() => VulcanDataTypeExtensions.ParseLegacyDataType(type);
        internal void Update(byte[] headerBytes) {
            b0 = headerBytes[0];
            b1 = headerBytes[1];
            b2 = headerBytes[2];
            b3 = headerBytes[3];
            b4 = headerBytes[4];
            b5 = headerBytes[5];
            b6 = headerBytes[6];
            b7 = headerBytes[7];
        }
    }

    private PageHeader _header;
    public PageHeader Header {
        get {
            // Copies the first 8 bytes of DataBuf into the cached struct before returning it, so
            // the header is rebuilt on every read.
            _header.Update(DataBuf);
            return _header;
        }
    }

    public void GetPageData<T>(T[] dataOut) {
        // Copies at most the 2048 data bytes and never more than dataOut holds; a float[100]
        // receives 400 bytes. Buffer.BlockCopy requires dataOut to be an array of a primitive
        // type.
        int numBytes = Math.Min(Buffer.ByteLength(DataBuf) - PageHeaderLengthBytes, Buffer.ByteLength(dataOut));
        Buffer.BlockCopy(DataBuf, PageHeaderLengthBytes, dataOut, 0, numBytes);
    }

    public void PrintInfo() {
        Console.WriteLine($"Page Type: {Header.GetPageType()}");
        Console.WriteLine($"Page Depth: {Header.depth}");
        Console.WriteLine($"Page Data Length: {Header.dataLength}");
    }
}
