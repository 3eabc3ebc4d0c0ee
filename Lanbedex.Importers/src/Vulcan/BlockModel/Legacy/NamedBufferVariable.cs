/*
 * Yields one string per row for a named column. Stored numeric codes are read from a
 * VulcanBmfStream in batches of 256, and each code is used as an index into a string list shared
 * with the caller. Rows must be requested in order, because refills happen only when the row
 * counter reaches a multiple of 256 and read from the stream's current position.
 */
using System;
using System.Collections.Generic;

using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy
{
    internal class NamedBufferVariable<T> : IBufferVariable<string>, IndexedVariable
    {
        private const int BufferSize = 256;
        private readonly T[] _buffer = new T[BufferSize];
        private ulong _currentIdx;
        private readonly ulong _numRows;
        private readonly VulcanBmfStream<T> _varStream;
        /// <summary>
        /// Lookup list for codes; entry 0 also serves as the fallback for codes outside the list.
        /// </summary>
        private readonly List<string> _strings;

        public int Index { get; internal set; }

        public string Name { get; internal set; }

        public NamedBufferVariable(int numRows, VulcanBmfStream<T> varStream, List<string> strings, int index, string name)
            : this((ulong)numRows, varStream, strings, index, name) { }

        public NamedBufferVariable(ulong numRows, VulcanBmfStream<T> varStream, List<string> strings, int index, string name)
        {
            _currentIdx = 0;
            _numRows = numRows;
            _varStream = varStream;
            _strings = strings;
            Index = index;
            Name = name;
        }

        public string NextRow()
        {
            ulong rowIdx = _currentIdx % BufferSize;
            if (rowIdx == 0)
            {
                BuildBuffer();
            }
            ++_currentIdx;

            int stringsOffset = ConvertUtility<T>.ConvertNumericToInt32(_buffer[rowIdx]);
            // A code below zero or at or beyond the list count falls back to the first string
            // instead of failing; for example, code 7 with five strings returns entry 0.
            if (stringsOffset < 0 || stringsOffset >= _strings.Count)
            {
                return _strings[0];
            }
            return _strings[stringsOffset];
        }

        private void BuildBuffer()
        {
            // Caps the final batch at the rows that remain; for example, 300 rows leave 44 for the
            // refill at row 256.
            ulong numRows = Math.Min(_numRows - _currentIdx, BufferSize);
            _varStream.Read(_buffer, (int)numRows);
        }

        public override string ToString()
        {
            return $"{Index}: {Name}, String";
        }
    }
}
