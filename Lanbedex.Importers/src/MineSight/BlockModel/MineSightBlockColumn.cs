/*
 * Holds the layout of one packed numeric field in a fixed-size block record, and how its stored
 * integer maps back to a value. The word is chosen by data page, then masked and shifted, then
 * scaled by minimum and precision. The readers get the word's position from StartReadOffset.
 */
using System;

using Lanbedex.Importers.Common.BlockModel;

namespace Lanbedex.Importers.MineSight.BlockModel
{
    public class MineSightBlockColumn : IBlockColumn
    {
        //These are set to void having to do several recalculations. 
        private int? _startReadOffset;
        
        internal MineSightBlockColumn()
        {

        }

        public string ColumnName { get; internal set; }

        public bool IsNumeric { get; internal set; } 

        public bool IsString { get; internal set; }

        public int Index { get; internal set; } 

        public double MinValue { get; internal set; } 

        public double MaxValue { get; internal set; }

        public double Precision { get; internal set; }


        internal uint NumBits { get; set; }

        internal uint BitMask { get; set; }
        
        internal uint DataPage { get; set; }

        internal int BitShift { get; set; }

        /// <summary>
        /// Byte offset of the column's 32-bit word within a block record. Data pages count from 1,
        /// so page 1 gives 0 and page 3 gives 8.
        /// </summary>
        internal int StartReadOffset
        {
            get
            {
                ///Lazy Load
                _startReadOffset ??= ((int)DataPage - 1) * 4;

                return _startReadOffset.Value;
            }
        }

        public override string ToString()
        {
            return $"{ColumnName}: ID = {Index}";
        }

    }
}
