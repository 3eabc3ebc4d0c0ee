/*
 * Three named values, with Unknown first so that an unset field reads as Unknown.
 */
namespace Lanbedex.Importers.Datamine.Common.Columns
{
    public enum ColumnType
    {
        Unknown,
        Alpha,
        Numeric
    }
}
