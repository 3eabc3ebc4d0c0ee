namespace Lanbedex.Importers.Datamine.Common.Columns
{
    /// <summary>
    /// RecordPositionID is the 1-based word within a record, or 0 for implicit. FieldWordID orders
    /// the parts of an alpha column.
    /// </summary>
    internal struct ColumnPosition
    {
        internal ColumnPosition(int recordPosId, int fieldWordId)
        {
            RecordPositionID = recordPosId;
            FieldWordID = fieldWordId;
        }
        public int RecordPositionID { get; }
        public int FieldWordID { get; }
    }

    /// <summary>
    /// Represents results of partially processed column definitions.
    /// </summary>
    /// <remarks>
    /// Combined by the reader into ‘ColumnComposite’ columns. For numeric columns, this is a one-to-one operation.
    /// For alpha columns, all raw columns sharing a name are joined into one column.
    /// </remarks>
    internal sealed class RawColumn
    {
        internal RawColumn(string columnName, ColumnType type, string units, ColumnPosition colPosition, object? defaultValue)
        {
            ColumnName = columnName;
            Units = units;
            DefaultValue = defaultValue;
            ColumnPosition = colPosition;
            ColumnType = type;
        }
        public string ColumnName { get; }
        public string Units { get; }
        public object? DefaultValue { get; }
        public ColumnPosition ColumnPosition { get; }
        public ColumnType ColumnType { get; }
    }
}
