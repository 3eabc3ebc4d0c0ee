/*
 * Records where one V10 variable sits in each block record, by byte offset and size, and the
 * string table that names its codes, or -1 for none.
 */
namespace Lanbedex.Importers.Vulcan.BlockModel.V10
{
    internal class VulcanV10Variable : VulcanBlockVariable
    {
        internal VulcanV10Variable() { }

        public int StringTableIndex { get; internal set; }

        public int RecordOffset { get; internal set; }

        public int Size { get; internal set; }

        public bool IsNamed => StringTableIndex != -1;

        public override string ToString()
        {
            return $"{ColumnName} : Offset = {RecordOffset} bytes, Size = {Size} bytes";
        }
    }
}
