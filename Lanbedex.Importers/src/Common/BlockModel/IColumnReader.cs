/*
 * Receives one value per call, addressed by column index, as either a double or a string.
 */
namespace Lanbedex.Importers.Common.BlockModel
{
    public interface IColumnReader
    {
        void ReadDouble(int column, double value);
        void ReadString(int column, string value);
    }
}
