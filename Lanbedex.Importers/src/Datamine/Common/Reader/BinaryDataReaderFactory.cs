using System.ComponentModel;

namespace Lanbedex.Importers.Datamine.Common.Reader
{
    /// <summary>
    /// Picks the reader implementation by probing checksum values in the file itself.
    /// </summary>
    internal static class BinaryDataReaderFactory
    {
        internal static BaseBinaryDataReader GetDataReader(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            if (!File.Exists(fileName))
            {
                throw new ArgumentException("Specified file does not exist", nameof(fileName));
            }
            // The reader owns this FileStream and closes it when disposed.
            return GetDataReader(new FileStream(fileName, FileMode.Open, FileAccess.Read), true);
        }

        internal static BaseBinaryDataReader GetDataReader(Stream baseStream, bool closeStreamOnDispose)
        {
            if (baseStream == null)
            {
                throw new ArgumentNullException(nameof(baseStream));
            }
            if (!baseStream.CanSeek)
            {
                throw new ArgumentException("Provided stream does not support seek.", nameof(baseStream));
            }
            // GetFileType moves the stream position, but the reader constructors seek absolutely
            // before every read.
            DatamineFileType fileType = GetFileType(baseStream);
            switch (fileType)
            {
                case DatamineFileType.SinglePrecision:
                    return new SinglePrecisionBinaryDataReader(baseStream, closeStreamOnDispose);
                case DatamineFileType.DoublePrecision:
                    return new DoublePrecisionBinaryDataReader(baseStream, closeStreamOnDispose);
                default:
                    throw new InvalidEnumArgumentException($"Undefined Datamine file type.");
            }
        }

        private static DatamineFileType GetFileType(Stream baseStream)
        {
            // Datamine creates three checksum values:
            // first word of file = 24584
            // first short-precision data value = 987654f
            // first double-precision data value = 456789d
            // datamine files are thus distinguished as single or double precision
            using var reader = new BinaryReader(baseStream, System.Text.Encoding.Default, true);
            // 96 bytes is word 24 at 4 bytes per word.
            baseStream.Seek(96, SeekOrigin.Begin); // The 25th word in the file is where the single-precision checksum exists
            var checkSumValueFloat = reader.ReadSingle();
            // A zero float at this position is also taken to mean single precision.
            if (checkSumValueFloat == 987654f || checkSumValueFloat == 0f)
            {
                return DatamineFileType.SinglePrecision;
            }
            else
            {
                // 192 bytes is the same word index at 8 bytes per word.
                baseStream.Seek(192, SeekOrigin.Begin); // The 25th word in the file is where the double-precision checksum exists
                var checkSumValueDouble = reader.ReadDouble();
                if (checkSumValueDouble == 456789d)
                {
                    return DatamineFileType.DoublePrecision;
                }
                throw new Exception("Datamine file type could not be determined.");
            }
        }
    }
}
