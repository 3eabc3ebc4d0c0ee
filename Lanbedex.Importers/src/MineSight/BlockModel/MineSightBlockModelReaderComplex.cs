/*
 * Reads complex models, whose blocks are stored as runs listed in Properties.DataSets in ascending
 * ID order. Each call takes the provider's RecordID and moves CurrentDataSet along the linked list
 * to the run that holds it. It then either reads that block's record or computes the block's
 * position from the run's start coordinates. The cursor is kept between calls, so reads in rising
 * ID order walk forward from the last run instead of from the list head.
 */
using System;
using System.Collections.Generic;
using System.IO;


using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;

namespace Lanbedex.Importers.MineSight.BlockModel
{
    internal class MineSightBlockModelReaderComplex : MineSightBlockModelReaderBase
    {
        internal MineSightBlockModelReaderComplex(MineSightBlockProvider parent) : base(parent)
        {
            // Sub-blocking is rejected for complex models, so this reader handles whole blocks
            // only.
            if (Parent.Properties.IsSubBlocked && Parent.Properties.IsComplex)
            {
                throw new Exception("This complex/cropped block model format is not currently supported. Please send your block models through to allow us to support it in the future.");
            }

            //Move to first block dataset.
            CurrentDataSet = Parent.Properties.DataSets.First;
        }

        /// <summary>
        /// Cursor into Properties.DataSets. It starts at the first run and keeps its place between
        /// calls.
        /// </summary>
        internal LinkedListNode<MineSightBlockDataSet> CurrentDataSet { get; private set; }

        internal override bool GetBlockData()
        {
            // False when RecordID is before the first run or after the last one.
            if (!SeekBlock((ulong)Parent.RecordID))
            {
                return false;
            }

            var ds = CurrentDataSet.Value;

            // Records in a run are stored back to back after its header. With ReadOffset 1004,
            // 64-byte records and RecordID 12 in a run starting at ID 10, the read starts at 1004
            // + 64 × 2 = 1132.
            long loc = ds.ReadOffset + Parent.Properties.BlockSizeInBytes * (Parent.RecordID - (long)ds.StartIndex);

            BmfStream.Seek(loc, SeekOrigin.Begin);

            BmfStream.Read(Buffer, 0, Parent.Properties.BlockSizeInBytes);

            foreach (var def in Parent.Properties.ColumnDefinitions)
            {
                ParseValue(def);
            }

            return true;
        }

        internal override bool GetSubBlockData(out List<(int, double)> sbData)
        {
            throw new NotSupportedException();
        }

        internal override bool GetBlockGeometry()
        {
            if (!SeekBlock((ulong)Parent.RecordID))
            {
                return false;
            }

            var ds = CurrentDataSet.Value;

            // The angle is taken relative to 90 degrees. ReadHeader fixes OrientationZ at 90,
            // which gives 0 radians, cos 1 and sin 0.
            double rotation = (Parent.Properties.OrientationZ - 90) * (Math.PI / 180);

            double
                cos = Math.Cos(rotation),
                sin = Math.Sin(rotation);

            // Blocks in a run lie along X, so the column index is the run's start X plus the
            // offset in the run; start X 10 and the third block give 12.
            long ix = ds.X + (Parent.RecordID - (long)ds.StartIndex);

            // Cell centre: index plus half a block, times block size, measured from the minimum
            // corner.
            var rawX = ((ulong)ix + 0.5) * Parent.Properties.DX;
            var rawY = (ds.Y + 0.5) * Parent.Properties.DY;
            var rawZ = (ds.Z + 0.5) * Parent.Properties.DZ;

            // Rotates about the minimum corner, then translates into model coordinates.
            var posX = cos * rawX - sin * rawY + Parent.Properties.Min.X;
            var posY = sin * rawX + cos * rawY + Parent.Properties.Min.Y;
            // Z indices count down from the model top, so level 0 is centred half a block below
            // Max.Z.
            var posZ = Parent.Properties.Max.Z - rawZ;

            // Rotation values are carried over from the existing CurrentBlock.
            Parent.CurrentBlock = new BlockRecord(new Vertex3D(posX, posY, posZ), Parent.Properties.DX, Parent.Properties.DY, Parent.Properties.DZ, Parent.CurrentBlock.RotationX, Parent.CurrentBlock.RotationY, Parent.CurrentBlock.RotationZ);
            
            return true;
        }

        internal override bool GetSubBlockGeometry()
        {
            throw new NotSupportedException();
        }

        private bool SeekBlock(ulong rowNum)
        {
            // Walks back while the ID is before the current run, then forward while it is after
            // it. Returns false if the list runs out first.
            while (rowNum < CurrentDataSet.Value.StartIndex)
            {
                if (CurrentDataSet.Previous == null)
                {
                    return false;
                }

                CurrentDataSet = CurrentDataSet.Previous;
            }
            
            while (rowNum > CurrentDataSet.Value.EndIndex)
            {
                if (CurrentDataSet.Next == null)
                {
                    return false;
                }

                CurrentDataSet = CurrentDataSet.Next;
            }

            return true;
        }
    }    
}
