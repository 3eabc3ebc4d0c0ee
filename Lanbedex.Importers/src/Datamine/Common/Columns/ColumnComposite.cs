/*
 * Describes one logical column as one or more word positions inside a data record, plus a type,
 * units and a default value. A column whose positions all have record position 0 is implicit: it
 * has no storage in the record, and readers return its default instead. The typed default
 * accessors throw when the stored default has the other type.
 */
using Lanbedex.Importers.Common.BlockModel;

namespace Lanbedex.Importers.Datamine.Common.Columns
{
    public sealed class ColumnComposite : IBlockColumn
    {
        object? _defaultValue;

        #region Constructors
        internal ColumnComposite(string columnName, ColumnType columnType, string units, List<ColumnPosition> positions, object? defaultValue)
        {
            ColumnName = columnName;
            ColumnType = columnType;
            Units = units;
            Positions = positions;
            // Alpha columns built from several pieces are implicit only when every piece has
            // record position 0.
            Implicit = Positions.All(cp => cp.RecordPositionID == 0);
            _defaultValue = defaultValue;
        }
        #endregion Constructors

        #region Properties
        public string ColumnName { get; }
        public bool IsNumeric => ColumnType == ColumnType.Numeric;

        public bool IsString => ColumnType == ColumnType.Alpha;
        public ColumnType ColumnType { get; }
        internal string Units { get; }
        public bool Implicit { get; }
        internal IReadOnlyList<ColumnPosition> Positions { get; }
        /// <summary>
        /// Alpha defaults are built by joining the defaults of each piece, so this holds the whole
        /// text.
        /// </summary>
        public string DefaultString => (_defaultValue as string) ?? throw new Exception("Default value of this column is not a string.");
        public double DefaultNumeric => (_defaultValue is double value) ? value : throw new Exception("Default value of this column is not a double.");

        #endregion Properties
    }
}
