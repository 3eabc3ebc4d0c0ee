/*
 * Supplies the 4-byte, single-precision reads that the base reader uses while parsing the header
 * and column definitions, then pulls field values out of a record buffer filled by ReadDataRecord.
 * Header reads go through BinaryReader at whatever position SeekTo left the stream, while record
 * fields are taken from the byte array at offsets built from each column's 1-based record
 * position. Implicit columns never touch the buffer and return their defaults.
 */
using Lanbedex.Importers.Datamine.Common.Columns;
using System.Text;

namespace Lanbedex.Importers.Datamine.Common.Reader
{
    /// <summary>
    /// Reader for files using 4-byte words and floats for numeric values.
    /// </summary>
    internal sealed class SinglePrecisionBinaryDataReader : BaseBinaryDataReader
    {
        #region Properties

        internal override DatamineFileType FileType => DatamineFileType.SinglePrecision;
        /// <summary>
        /// The base constructor calls SeekTo, which reads this value, before this class's
        /// constructor body runs, so it must not depend on anything set there.
        /// </summary>
        internal override int BytesPerWord => 4;

        #endregion Properties

        #region Constructors
        internal SinglePrecisionBinaryDataReader(Stream stream, bool closeStreamOnDispose) : base(stream, closeStreamOnDispose)
        {
        }
        #endregion Constructors

        #region Methods
        protected override void ValidateFileInfo()
        {
            // Limits a record to 64 words.
            if (WordsPerRecord > 64)
            {
                throw new Exception("Too many columns in file.");
            }
        }

        protected override string GetAlphaValue(int nWords)
        {
            // Reads BytesPerWord*nWords characters through the reader's encoding (8 for a two-word
            // name), and Trim strips the padding.
            return new string(BinaryReader.ReadChars(BytesPerWord * nWords)).Trim();
        }

        protected override double GetNumericValue()
        {
            return BinaryReader.ReadSingle();
        }

        internal override string? ReadStringField(ColumnComposite colDef, byte[] blockBytes)
        {
            if (colDef.Implicit)
            {
                return colDef.DefaultString;
            }
            StringBuilder sb = new();
            foreach (ColumnPosition p in colDef.Positions)
            {
                // A 4-byte word holds exactly 4 characters. Bytes are cast directly to char, with
                // no decoding.
                int startIndex = (p.RecordPositionID - 1) * BytesPerWord;
                sb.Append((char)blockBytes[startIndex]);
                sb.Append((char)blockBytes[startIndex + 1]);
                sb.Append((char)blockBytes[startIndex + 2]);
                sb.Append((char)blockBytes[startIndex + 3]);
            }
            string retVal = sb.ToString().Trim();
            // A blank field yields the column's default instead of an empty string.
            if (!string.IsNullOrWhiteSpace(retVal))
            {
                return retVal;
            }
            return colDef.DefaultString;
        }

        internal override double ReadNumericField(ColumnComposite colDef, byte[] blockBytes)
        {
            // The float is widened to double. Unlike the double reader, there is no NaN handling
            // here.
            if (colDef.Implicit)
            {
                return colDef.DefaultNumeric;
            }
            // Numeric columns have exactly one position, so only Positions[0] is read; position 2
            // reads bytes 4 to 7 in machine byte order.
            return BitConverter.ToSingle(blockBytes, (colDef.Positions[0].RecordPositionID - 1) * BytesPerWord);
        }
        #endregion Methods
    }
}
