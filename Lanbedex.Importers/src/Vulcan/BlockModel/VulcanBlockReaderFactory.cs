/*
 * Chooses a reader from the leading bytes of the stream. The V10 signature is tested before the
 * legacy one, and a stream that matches neither causes NotSupportedException. Each test seeks back
 * to position 0, which is why the stream must be seekable. The file-name overload opens a
 * read-only FileStream that the returned reader owns and closes.
 */
using Lanbedex.Importers.Vulcan.BlockModel.Legacy;
using Lanbedex.Importers.Vulcan.BlockModel.V10;
using System.IO;
using System;
using System.Linq;

namespace Lanbedex.Importers.Vulcan.BlockModel;

internal static class VulcanBlockReaderFactory {
    /// <summary>
    /// Compared against the first 4 bytes of the stream.
    /// </summary>
    private static readonly byte[] _headerV10 = new byte[] { 0x00, 0x00, 0x01, 0x18 };
    /// <summary>
    /// Compared against the first 8 bytes of the stream.
    /// </summary>
    private static readonly byte[] _headerLegacy = new byte[] { 0x54, 0x42, 0x4D, 0x53, 0x32, 0x2E, 0x30, 0x00 };

    internal static VulcanBlockReaderBase CreateVulcanReader(string fileName, bool doCorruptCheck = false) {
        if( string.IsNullOrWhiteSpace(fileName) ) {
            // Empty or whitespace-only names are also rejected here, as ArgumentNullException.
            throw new ArgumentNullException(nameof(fileName));
        }
        if (!File.Exists(fileName)) {
            throw new FileNotFoundException("File not found: " + fileName);
        }
        return CreateVulcanReader(new FileStream(fileName, FileMode.Open, FileAccess.Read), true, doCorruptCheck);
    }

    internal static VulcanBlockReaderBase CreateVulcanReader(Stream stream, bool closeStreamOnDispose = true, bool doCorruptCheck = false) {
        if( stream == null ) {
            throw new ArgumentNullException(nameof(stream));
        }

        if( !stream.CanSeek ) {
            throw new Exception("Stream must be seekable.");
        }

        if( HeaderCheck(stream, _headerV10) ) {
            return new VulcanV10Reader(stream, closeStreamOnDispose, doCorruptCheck);
        }

        if( HeaderCheck(stream, _headerLegacy) ) {
            return new VulcanLegacyReader(stream, closeStreamOnDispose, doCorruptCheck);
        }

        throw new NotSupportedException("Unknown Vulcan file format.");
    }

    /// <summary>
    /// Rewinds to the start before each comparison. The stream is left just past the bytes read,
    /// which is where the chosen reader receives it.
    /// </summary>
    private static bool HeaderCheck(Stream stream, byte[] expectedHeader) {
        stream.Seek(0, SeekOrigin.Begin); // Reset stream position to the beginning
        byte[] header = new byte[expectedHeader.Length];
        _ = stream.Read(header, 0, expectedHeader.Length);
        return header.SequenceEqual(expectedHeader);
    }
}
