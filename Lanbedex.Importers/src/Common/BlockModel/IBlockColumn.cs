/*
 * Describes one column by its name and two flags for numeric and text content.
 */
namespace Lanbedex.Importers.Common.BlockModel
{
    public interface IBlockColumn
    {
        string ColumnName { get; }
        bool IsNumeric { get; }
        bool IsString { get; }
    }
}
