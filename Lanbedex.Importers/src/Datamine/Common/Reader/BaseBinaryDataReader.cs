/*
 * Reads a paged binary file in which each page is 512 words and a subclass sets the word size and
 * how words decode. The constructor parses everything before the reader can be used. It reads the
 * header fields on page 0, then the column definitions, then derives the record layout, and
 * validates last. Callers then fetch a record by index with ReadDataRecord into their own buffer.
 * They decode fields from it with ReadStringField or ReadNumericField, using the entries in
 * ColumnDefinitions.
 */
using Lanbedex.Importers.Datamine.Common.Columns;
using System.ComponentModel;

namespace Lanbedex.Importers.Datamine.Common.Reader
{
    internal abstract class BaseBinaryDataReader
    {
        #region Properties
        internal abstract DatamineFileType FileType { get; }
        internal abstract int BytesPerWord { get; }
        protected Stream Stream { get; }
        protected BinaryReader BinaryReader { get; }
        // File metadata
        public AccessPermissions AccessPermissionsFileOwner { get; set; }
        public AccessPermissions AccessPermissionsOther { get; protected set; }
        public int NumPages { get; protected set; }
        public string? FileDescription { get; protected set; }

        // Properties on page 1 of a file
        public int WordsPerRecord { get; protected set; }
        public int NumColumns { get; protected set; }
        public int NumRecordsOnLastPage { get; protected set; }
        public int RecordsPerPage { get; protected set; }
        public int DataStartPage { get; protected set; }
        public int NumRecordsTotal { get; protected set; }
        /// <summary>
        /// Lookups ignore case. CompositeColDefs builds these entries with a case-sensitive
        /// grouping, so two names that differ only in case make Add throw.
        /// </summary>
        public Dictionary<string, ColumnComposite?> ColumnDefinitions { get; } = new(StringComparer.InvariantCultureIgnoreCase);
        #endregion Properties

        #region Constructors
        internal BaseBinaryDataReader(Stream stream, bool closeStreamOnDispose)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            Stream = stream;
            // leaveOpen is true, so disposing the BinaryReader leaves the stream open;
            // _closeOnDispose alone decides whether the stream is closed.
            BinaryReader = new BinaryReader(stream, System.Text.Encoding.Default, true);
            _closeOnDispose = closeStreamOnDispose;
            // The order matters. Column definitions need NumColumns from the header, the derived
            // values need the column definitions, and validation needs the derived values.
            ReadFileInformation();
            ReadColumnData();
            CalculateOtherProperties();
            ValidateFileInfo();
            ValidateColumnPositions();
        }
        #endregion Constructors

        #region Methods

        protected abstract void ValidateFileInfo();
        protected abstract string GetAlphaValue(int nWords);
        protected abstract double GetNumericValue();
        internal abstract string? ReadStringField(ColumnComposite colDef, byte[] blockBytes);

        internal abstract double ReadNumericField(ColumnComposite colDef, byte[] blockBytes);

        /// <summary>
        /// Data pages begin after the page that holds column definition NumColumns-1. Example:
        /// 10 columns puts definition 9 at page 0, so data starts at page 1.
        /// </summary>
        protected int CalculateDataStartPage()
        {
            // WordsPerRecord is zero when every column is implicit. Stopping here keeps the
            // division by WordsPerRecord in CalculateOtherProperties from running.
            if (WordsPerRecord == 0)
            {
                throw new Exception("Too few columns per record!");
            }

            int lastWordId = NumColumns - 1;
            var (page, _) = CalculateColumnDefinitionPosition(lastWordId);
            return page + 1;
        }
        #endregion Methods

        #region File Reading
        internal int BytesPerPage => BytesPerWord * 512;
        private void ReadColumnData()
        {
            var definitions = GetRawColDefs();
            ColumnDefinitions.Clear();
            foreach (var kvp in CompositeColDefs(definitions))
            {
                ColumnDefinitions.Add(kvp.Key, kvp.Value);
            }
        }

        private void CalculateOtherProperties()
        {
            // Implicit columns take no space. Each stored position is one word, so an alpha column
            // split over three pieces adds 3.
            WordsPerRecord = ColumnDefinitions.Values.Where(c => !c!.Implicit).Sum(c => c!.Positions.Count);
            DataStartPage = CalculateDataStartPage();
            // Each page gives 508 words to records, so 4 words per record fits 127 records (508 /
            // 4) on a page.
            RecordsPerPage = 508 / WordsPerRecord;
            var pagesForData = NumPages - DataStartPage;
            // Every data page but the last is full. With 10 pages, data starting at page 1 and 50
            // records on the last page, the total is 8 × 127 + 50 = 1066.
            NumRecordsTotal = ((pagesForData - 1) * RecordsPerPage) + NumRecordsOnLastPage;
        }

        private void ValidateColumnPositions()
        {
            foreach (var column in ColumnDefinitions.Values)
            {
                if (column!.Implicit)
                {
                    continue;
                }
                foreach (var position in column.Positions)
                {
                    // Record positions are 1-based, so the valid range is 1 to WordsPerRecord
                    // inclusive.
                    if (position.RecordPositionID < 1 || position.RecordPositionID > WordsPerRecord)
                    {
                        throw new Exception("Column position outside of record: " + column.ColumnName);
                    }
                }
            }
        }

        /// <summary>
        /// Each definition is seven words: a two-word name, a type word, the record position, the
        /// field word ID, a units word and a default.
        /// </summary>
        protected List<RawColumn> GetRawColDefs()
        {
            var retVal = new List<RawColumn>();
            for (int c = 0; c < NumColumns; c++)
            {
                var (page, word) = CalculateColumnDefinitionPosition(c);
                SeekTo(page, word);
                string colName = GetAlphaValue(2);
                string typeIndicator = GetAlphaValue(1);
                ColumnType type = typeIndicator.ToColumnType();
                bool longName = typeIndicator.IsLongName();
                int recordPositionID = (int)GetNumericValue();
                int fieldWordId = (int)GetNumericValue();
                var colPosition = new ColumnPosition(recordPositionID, fieldWordId);
                string units = GetAlphaValue(1);
                if (longName)
                {
                    // For long names the units word is the rest of the name, so it is appended
                    // while the units stay as read.
                    colName += units;
                }
                switch (type)
                {
                    case ColumnType.Alpha:
                        var alphaDefault = GetAlphaValue(1);
                        retVal.Add(new RawColumn(colName, ColumnType.Alpha, units, colPosition, alphaDefault));
                        break;
                    case ColumnType.Numeric:
                        var numericDefault = GetNumericValue();
                        retVal.Add(new RawColumn(colName, ColumnType.Numeric, units, colPosition, numericDefault));
                        break;
                    default:
                        // A type word that is neither alpha nor numeric stops the whole parse.
                        throw new InvalidEnumArgumentException();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Page 0 holds definitions 0–67, starting at word 28, and pages 1 and 2 hold 72 each. Page
        /// 3 holds 212–256. For example, column 70 maps to page 1 at word (70 − 68) × 7 = 14.
        /// </summary>
        protected (int Page, int Word) CalculateColumnDefinitionPosition(int col)
        {
            if (col <= 67)
            {
                return new(0, (col * 7) + 28);
            }
            if (col <= 139)
            {
                return new(1, (col - 68) * 7);
            }
            if (col <= 211)
            {
                return new(2, (col - 140) * 7);
            }
            if (col <= 256)
            {
                return new(3, (col - 212) * 7);
            }
            throw new Exception("Too many columns per record!");
        }

        private Dictionary<string, ColumnComposite?> CompositeColDefs(List<RawColumn> rawDefs)
        {
            Dictionary<string, ColumnComposite?> retVal = new();

            // Pieces of one alpha column share a name. Their type is taken from the first piece
            // only.
            var rawGrouped = rawDefs.GroupBy(c => c.ColumnName);
            foreach (var grouping in rawGrouped)
            {
                // Sorting by field word ID puts the text pieces in reading order, both for the
                // joined default and for ReadStringField.
                List<RawColumn> group = grouping.OrderBy(rc => rc.ColumnPosition.FieldWordID).ToList();
                switch (group.First().ColumnType)
                {
                    case ColumnType.Alpha:
                        // A piece whose default is not a string adds nothing to the join.
                        var alphaColumn = new ColumnComposite(grouping.Key, ColumnType.Alpha, group.First().Units, group.Select(c => c.ColumnPosition).ToList(), string.Join("", group.Select(o => o.DefaultValue as string)));
                        retVal.Add(grouping.Key, alphaColumn);
                        break;
                    case ColumnType.Numeric:
                        // A numeric column must map to exactly one word; a duplicate name throws.
                        if (group.Count > 1)
                        {
                            throw new ArgumentOutOfRangeException("Numeric column with more than one physical column defined: " + grouping.Key);
                        }
                        var numericColumn = new ColumnComposite(grouping.Key, ColumnType.Numeric, group.First().Units,
                            new() { group.First().ColumnPosition }, group.First().DefaultValue);
                        retVal.Add(grouping.Key, numericColumn);
                        break;
                    default:
                        throw new InvalidEnumArgumentException("Undefined column type.");
                }
            }
            return retVal;
        }

        private void ReadFileInformation()
        {
            // The description is 16 words from word 4. The two access words at 22 and 23 are read
            // in sequence, and then three counts are read from word 25.
            SeekTo(0, 4);
            FileDescription = GetAlphaValue(16);
            SeekTo(0, 22);
            int owner = (int)GetNumericValue();
            AccessPermissionsFileOwner = (AccessPermissions)owner;
            owner = (int)GetNumericValue();
            AccessPermissionsOther = (AccessPermissions)owner;
            SeekTo(0, 25);
            NumColumns = (int)GetNumericValue();
            NumPages = (int)GetNumericValue();
            NumRecordsOnLastPage = (int)GetNumericValue();
        }
        protected void SeekTo(long page, long word)
        {
            // For example, with 8-byte words page 1, word 14 is at 4096 + 112 = 4208 bytes.
            long position = (BytesPerPage * page) + (BytesPerWord * word);
            Stream.Seek(position, SeekOrigin.Begin);
        }

        internal void ReadDataRecord(long dataRec, byte[] readbuffer)
        {
            // For example, with 127 records per page and 4 words per record, record 130 is on the
            // page after DataStartPage at word 3 × 4 = 12.
            long recPage = DataStartPage + (dataRec / RecordsPerPage);
            long recInPage = (dataRec % RecordsPerPage) * WordsPerRecord;
            SeekTo(recPage, recInPage);
            // readbuffer must hold at least WordsPerRecord × BytesPerWord bytes.
            Stream.Read(readbuffer, 0, WordsPerRecord * BytesPerWord);
        }
        /// <summary>
        /// Turns a flat word index into a page and word using 508 words per page. For example, word
        /// 1020 becomes page 2, word 4.
        /// </summary>
        protected void SeekTo(int word)
        {
            int page = word / 508;
            int wordInPage = word % 508;
            SeekTo(page, wordInPage);
        }
        #endregion File Reading

        #region IDisposable
        private bool _closeOnDispose;
        public void Dispose()
        {
            BinaryReader?.Dispose();
            if (_closeOnDispose)
            {
                Stream?.Dispose();
            }
        }
        #endregion IDisposable
    }
}
