using System;
using System.Collections.Generic;

using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using Dapper;
using System.Linq;
using System.IO;

namespace Lanbedex.Importers.MineSight.BlockModel
{
    /// <summary>
    /// Reads a regular block model. May or may not have sub-blocking.
    /// </summary>
    internal class MineSightBlockModelReaderRegular : MineSightBlockModelReaderBase
    {
        /// <summary>
        /// One cache per sub-block field, preloaded from the database so sub-block lookups do not
        /// query per record.
        /// </summary>
        private List<MineSightSubBlockFieldCache> _sbCache = new List<MineSightSubBlockFieldCache>();
        
        /// <summary>
        /// Initiliase all required fields for regular block model reading.
        /// </summary>
        /// <param name="parent"></param>
        internal MineSightBlockModelReaderRegular(MineSightBlockProvider parent) : base(parent)
        {
            if (parent.Properties.IsSubBlocked)
            {
                foreach (var field in parent.Properties.SubBlockFields)
                {
                    /// Link sub-block column definition with block model column. 
                    MineSightBlockColumn column = parent.Properties.ColumnDefinitions.First(col => col.ColumnName == field.FieldName);

                    MineSightSubBlockFieldCache cache =
                        new MineSightSubBlockFieldCache(field, column, Parent.Properties.SubBlockRLELength);

                    /// Preload with keys and RLE encoded int
                    foreach (var kv in Connection.Query<KeyDataPair>($"SELECT * FROM blocks{field.TableID}"))
                    {
                        // Repeated keys overwrite earlier rows, so the last row for a block wins.
                        cache.CachedRaws[(ulong)kv.Key] = kv.Data;
                    }

                    /// Add to cache list. 
                    _sbCache.Add(cache);
                }
            }
        }

        //-------------------------------------------------------------
        /// Handlers for Lanbedex PointLoader interface

        internal override bool GetBlockData()
        {
            //Get whole block.
            var rowNum = GetWholeBlockIndex();

            // Regular models are stored densely, so the record offset is the block index times the
            // record size with no header.
            long loc = Parent.Properties.BlockSizeInBytes * rowNum;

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
            var blockID = (ulong)GetWholeBlockIndex();
            var subIndex = GetSubBlockIndex();
            sbData = new List<(int, double)>();
            
            foreach (var column in _sbCache)
            {
                // Fields with no entry for this block or sub-block are left out; if none has one,
                // the whole block is used instead.
                if (column.TryGetValueAtSubblock(blockID, subIndex, out int num))
                {
                    /// Null values are passed on as the null value. 
                    if (num < 2)
                    {
                        sbData.Add((column.Column.Index, Parent.Settings.NullValue));
                        continue;
                    }

                    /// Apply scale factor
                    double rv = column.Column.MinValue + ((num - 2) * column.Column.Precision);
                    sbData.Add((column.Column.Index, rv));
                }
            }

            return (sbData.Count > 0);
        }

        /// <summary>
        /// Calculate the sub-block index from within the whole block
        /// </summary>
        /// <returns>Index</returns>
        private int GetSubBlockIndex()
        {
            // RecordID counts sub-blocks when sub-blocked; with 2x2x2 sub-blocks, record 19 is
            // sub-block 3 of block 2.
            return (int)(Parent.RecordID % Parent.Properties.NumSubBlocksTotal);
        }

        /// <summary>
        /// Calculate the sub-block X, Y and Z from within the whole block.
        /// </summary>
        /// <param name="sbX"></param>
        /// <param name="sbY"></param>
        /// <param name="sbZ"></param>
        private void GetSubBlockIndex(out ulong sbX, out ulong sbY, out ulong sbZ)
        {
            // Splits the flat index with X fastest, then Y, then Z; index 5 with 2x2 in XY gives
            // x=1, y=0, z=1.
            int index = GetSubBlockIndex();
            int numX = Parent.Properties.NumSubBlocksX;
            int numXY = numX * Parent.Properties.NumSubBlocksY;

            int bz = (index / numXY);
            int by = (index - bz * numXY) / numX;
            int bx = (index - bz * numXY - by * numX);

            sbX = (ulong)bx;
            sbY = (ulong)by;
            sbZ = (ulong)bz;
        }

        protected long GetWholeBlockIndex()
        {
            return Parent.Properties.IsSubBlocked
                    ? Parent.RecordID / Parent.Properties.NumSubBlocksTotal
                    : Parent.RecordID;
        }

        /// <summary>
        /// Same X-fastest decomposition for whole blocks; index 13 in a 4x3 layer gives x=1, y=0,
        /// z=1.
        /// </summary>
        private void GetWholeBlockIndex(out ulong bX, out ulong bY, out ulong bZ)
        {
            ulong index = (ulong)(Parent.Properties.IsSubBlocked
                    ? Parent.RecordID / Parent.Properties.NumSubBlocksTotal
                    : Parent.RecordID);

            ulong nx = (ulong)Parent.Properties.NumBlocksX;
            ulong nxy = nx * (ulong)Parent.Properties.NumBlocksY;

            bZ = index / nxy;
            bY = (index - bZ * nxy) / nx;
            bX = (index - bZ * nxy - bY * nx);
        }

        internal override bool GetBlockGeometry()
        {
            GetWholeBlockIndex(out ulong x, out ulong y, out ulong z);
            
            double rawX = (x + 0.5) * Parent.Properties.DX;
            double rawY = (y + 0.5) * Parent.Properties.DY;
            double rawZ = (z + 0.5) * Parent.Properties.DZ;

            //Lanbedex x axis is north east. X,Y is always equal to the rotation anyway, so simplifying. 
            double rotation = (Parent.Properties.OrientationZ - 90) * (Math.PI / 180);

            double
                cos = Math.Cos(rotation),
                sin = Math.Sin(rotation);

            //rotationX = rawX * c - rawY * s, rotationY = rawX * s + rawY * c
            var posX = cos * rawX - sin * rawY + Parent.Properties.Min.X;
            var posY = sin * rawX + cos * rawY + Parent.Properties.Min.Y;
            var posZ = Parent.Properties.Max.Z - rawZ;
            
            Parent.CurrentBlock = new BlockRecord(new Vertex3D(posX, posY, posZ), Parent.Properties.DX, Parent.Properties.DY, Parent.Properties.DZ, 0, 0, Parent.Properties.OrientationZ);

            return true;
        }

        internal override bool GetSubBlockGeometry()
        {
            GetWholeBlockIndex(out ulong bx, out ulong by, out ulong bz);
            GetSubBlockIndex(out ulong sbx, out ulong sby, out ulong sbz);

            //Lanbedex x axis is north east. X,Y is always equal to the rotation anyway, so simplifying. 
            double rotation = (Parent.Properties.OrientationZ - 90) * (Math.PI / 180);

            /// Trig for rotation. 
            double
                cos = Math.Cos(rotation),
                sin = Math.Sin(rotation);

            /// Calculate sub block X, Y, Z within block. 
            double sdx = Parent.Properties.DX / Parent.Properties.NumSubBlocksX,
                   sdy = Parent.Properties.DY / Parent.Properties.NumSubBlocksY,
                   sdz = Parent.Properties.DZ / Parent.Properties.NumSubBlocksZ;

            // Sub-block centre is the parent block's corner plus the half-offset within the
            // parent, both measured from the model origin.
            double rawX = bx * Parent.Properties.DX + (sbx + 0.5) * sdx;
            double rawY = by * Parent.Properties.DY + (sby + 0.5) * sdy;
            double rawZ = bz * Parent.Properties.DZ + (sbz + 0.5) * sdz;

            var posX = cos * rawX - sin * rawY + Parent.Properties.Min.X;
            var posY = sin * rawX + cos * rawY + Parent.Properties.Min.Y;
            var posZ = Parent.Properties.Max.Z - rawZ;

            Parent.CurrentBlock = new BlockRecord(new Vertex3D(posX, posY, posZ), sdx, sdy, sdz, 0, 0, Parent.Properties.OrientationZ);

            return true;
        }
    }
}
