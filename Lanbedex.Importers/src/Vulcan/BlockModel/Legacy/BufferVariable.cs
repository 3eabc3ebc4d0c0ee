/*
 * Yields one numeric column value per call as a double, refilling a 256-element buffer from a
 * VulcanBmfStream each time the row counter reaches a multiple of 256. Rows must be requested in
 * order from row zero, because each refill reads from wherever the stream currently stands.
 */
using System;

using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy
{
    internal class BufferVariable<T> : IBufferVariable<double>, IndexedVariable
    {
        private const int BufferSize = 256;
        private readonly T[] _buffer = new T[BufferSize];
        private ulong _currentIdx;
        private readonly ulong _numRows;
        private readonly VulcanBmfStream<T> _varStream;

        public int Index { get; }

        public string Name { get; }

        public BufferVariable(int numRows, VulcanBmfStream<T> varStream, int index, string name)
            : this((ulong)numRows, varStream, index) { Name = name; }

        public BufferVariable(ulong numRows, VulcanBmfStream<T> varStream, int index)
        {
            Index = index;
            _currentIdx = 0;
            _numRows = numRows;
            _varStream = varStream;
        }

        public double NextRow()
        {
            // The slot wraps every 256 rows; for example, row 300 uses slot 44 of the buffer that
            // was refilled at row 256.
            ulong rowIdx = _currentIdx % BufferSize;
            if (rowIdx == 0)
            {
                BuildBuffer();
            }
            ++_currentIdx;

            return ConvertUtility<T>.ConvertNumericToDouble(_buffer[rowIdx]);
        }

        private void BuildBuffer()
        {
            // The last refill asks only for the rows that remain; for example, with 1000 rows the
            // refill at row 768 reads 232 elements.
            ulong numRows = Math.Min(_numRows - _currentIdx, BufferSize);
            _varStream.Read(_buffer, (int)numRows);
        }

        public override string ToString()
        {
            return $"{Index}: {Name}, Numeric";
        }
    }
}
