/*
 * Decodes files that use 8-byte words. Numbers are doubles, and text has the four-and-four byte
 * split described below. Field reads go to a record buffer that ReadDataRecord has filled, and
 * they fall back to the column default for implicit or empty values.
 */
using Lanbedex.Importers.Datamine.Common.Columns;
using System.Text;

namespace Lanbedex.Importers.Datamine.Common.Reader
{
    internal sealed class DoublePrecisionBinaryDataReader : BaseBinaryDataReader
    {
        #region Properties

        internal override DatamineFileType FileType => DatamineFileType.DoublePrecision;
        internal override int BytesPerWord => 8;
        #endregion Properties

        #region Constructors
        internal DoublePrecisionBinaryDataReader(Stream stream, bool closeStreamOnDispose) :
            base(stream, closeStreamOnDispose)
        {
        }
        #endregion Constructors

        #region Methods

        protected override void ValidateFileInfo()
        {
            // Records wider than 256 words are rejected after the layout has been derived.
            if (WordsPerRecord > 256)
            {
                throw new Exception("Too many columns in file.");
            }
        }

        protected override string GetAlphaValue(int nWords)
        {
            // we read double precision in 8 byte chunks, which 
            // will contain 8 characters. Alpha double-precision is an anomaly
            // of Lanbedex where each grouping of 8 bytes is separated as 4,4
            char[] chars = BinaryReader.ReadChars(BytesPerWord * nWords);
            // All first halves come before all second halves. For two words "ABCDxxxxEFGHyyyy",
            // the result is "ABCDEFGH" + "xxxxyyyy".
            string part1 = new(chars.Where((c, idx) => idx % 8 < 4).ToArray());
            string part2 = new(chars.Where((c, idx) => idx % 8 >= 4).ToArray());
            return (part1 + part2).Trim();
        }
        protected override double GetNumericValue()
        {
            return BinaryReader.ReadDouble();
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
                // Only the first four bytes of each word hold text in a record, and the pieces
                // come in field word order.
                int startIndex = (p.RecordPositionID - 1) * BytesPerWord;
                sb.Append((char)blockBytes[startIndex]);
                sb.Append((char)blockBytes[startIndex + 1]);
                sb.Append((char)blockBytes[startIndex + 2]);
                sb.Append((char)blockBytes[startIndex + 3]);
            }
            string retVal = sb.ToString().Trim();
            if (!string.IsNullOrWhiteSpace(retVal))
            {
                return retVal;
            }
            // A value that is blank or whitespace-only after trimming gives the column default.
            return colDef.DefaultString;
        }

        internal override double ReadNumericField(ColumnComposite colDef, byte[] blockBytes)
        {
            if (colDef.Implicit)
            {
                return colDef.DefaultNumeric;
            }
            // The word sits at (RecordPositionID − 1) × 8 bytes. For example, position 3 starts at
            // byte 16.
            double value = BitConverter.ToDouble(blockBytes, (colDef.Positions[0].RecordPositionID - 1) * BytesPerWord);
            // A NaN in the record reads as the column default.
            return double.IsNaN(value) ? colDef.DefaultNumeric : value;
        }
        #endregion Methods
    }
}
