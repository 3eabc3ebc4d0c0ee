/*
 * Chooses a version-specific reader by sniffing the file header. It rewinds the stream, reads the
 * first null-terminated string, splits it into non-blank lines, requires a block model marker,
 * records whether a "Rotated" line is present and matches a version line. The stream is handed on
 * positioned just after that header string. Versions 3.0 and 4.0 are supported, and any other
 * version throws InvalidEnumArgumentException.
 */
using Lanbedex.Importers.Common.Misc;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using V4 = Lanbedex.Importers.Surpac.BlockModel.V4;

namespace Lanbedex.Importers.Surpac.BlockModel
{
    internal static class SurpacReaderFactory
    {
        internal static SurpacReaderBase CreateSurpacReader(string fileName)
        {
            // A blank or whitespace name throws ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentNullException(nameof(fileName));
            if (!File.Exists(fileName))
                throw new ArgumentException("Specified file does not exist", nameof(fileName));
            // Passing true makes the reader own this FileStream and close it on dispose.
            return CreateSurpacReader(new FileStream(fileName, FileMode.Open, FileAccess.Read), true);
        }

        /// <param name="baseStream">The base stream to read data from.</param>
        /// <param name="closeStreamOnDispose">True if the stream should be closed when this object is disposed of.</param>
        /// <exception cref="InvalidEnumArgumentException">
        /// The version of the block model not supported.
        /// </exception>
        internal static SurpacReaderBase CreateSurpacReader(Stream baseStream, bool closeStreamOnDispose = true)
        {
            if (baseStream == null) throw new ArgumentNullException(nameof(baseStream));
            // Seeking is required because the header is read from offset 0 and readers later jump
            // back to BlockDataOffset.
            if (!baseStream.CanSeek)
                throw new ArgumentException("Provided stream does not support seek.", nameof(baseStream));

            // This rewind matters because GetBlockModelReadParams throws unless Position is 0.
            baseStream.Seek(0, SeekOrigin.Begin);

            GetBlockModelReadParams(baseStream, out bool rotated, out SurpacBlockModelVersion version);

            switch (version)
            {
                case SurpacBlockModelVersion.Version3:
                    return new V3.SurpacReaderV3(baseStream, rotated, closeStreamOnDispose);
                case SurpacBlockModelVersion.Version4:
                    return new V4.SurpacReaderV4(baseStream, rotated, closeStreamOnDispose);
                default:
                    throw new InvalidEnumArgumentException();
            }

        }

        private static void GetBlockModelReadParams(Stream baseStream, out bool rotated, out SurpacBlockModelVersion version)
        {
            if (baseStream.Position != 0)
                throw new Exception("This function must be called at the  start of the block model file.");

            // For example, "### Block Model ###\nRotated\nVersion 4.0\n" gives three lines, so
            // rotated is true and the version is Version4.
            string[] searchHeaders =
                baseStream.ReadNullTerminatedString()
                .Split('\n').Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();

            // The marker and "Rotated" are matched ignoring case.
            if (!searchHeaders.Any(h => h.Equals("### Block Model ###", StringComparison.InvariantCultureIgnoreCase)))
                throw new Exception("File does not contain a block model.");

            rotated = searchHeaders.Any(h => h.Equals("Rotated", StringComparison.InvariantCultureIgnoreCase));


            // Version lines are compared exactly and case-sensitively, so "version 4.0" falls
            // through to Unknown.
            if (searchHeaders.Any(h => h.Equals("Version 3.0")))
                version = SurpacBlockModelVersion.Version3;
            else if (searchHeaders.Any(h => h.Equals("Version 4.0")))
                version = SurpacBlockModelVersion.Version4;
            else
                version = SurpacBlockModelVersion.Unknown;
        }
    }
}
