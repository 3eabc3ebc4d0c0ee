/*
 * MineSightBlockDataSet describes one run of consecutive blocks in a complex model file: its file
 * offset, block count, the grid position of its first block and the block IDs it covers.
 * MineSightBlockInfo maps a row of the sub-block database's blockinfo table.
 */
namespace Lanbedex.Importers.MineSight.BlockModel
{
    internal class MineSightBlockDataSet
    {
        internal MineSightBlockDataSet(long offset, ulong startBlockID, uint dataCount, uint x, uint y, uint z)
        {
            Offset = offset;
            DataCount = dataCount;

            StartIndex = startBlockID;
            X = x;
            Y = y;
            Z = z;
        }

        public long Offset { get; }
        /// <summary>
        /// Block records follow the run's 4-byte header, which is two 16-bit values: X and row
        /// count.
        /// </summary>
        public long ReadOffset => Offset + 4;
        public uint DataCount { get; }

        public uint X { get; }
        public uint Y { get; }
        public uint Z { get; }

        public ulong StartIndex { get; }
        /// <summary>
        /// Inclusive last ID, so a run starting at 7 with 4 blocks ends at 10.
        /// </summary>
        public ulong EndIndex => StartIndex + (DataCount - 1);
        public bool IsStub => DataCount == 0;
    }

    public class MineSightBlockInfo
    {
        public int NX { get; set; }
        public int NY { get; set; }
        public int NZ { get; set; }

        public int CX { get; set; }
        public int CY { get; set; }
        public int CZ { get; set; }
    }
}
