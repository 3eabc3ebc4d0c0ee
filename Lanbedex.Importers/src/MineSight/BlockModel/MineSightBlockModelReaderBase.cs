/*
 * Shared base for the block model readers. It opens the block file and allocates one record-sized
 * buffer that each read refills, and for sub-blocked models it creates a SQLite connection to the
 * sub-block file. Subclasses find the record for the provider's current RecordID, fill Buffer and
 * call ParseValue per column. ParseValue decodes the packed field and hands the value to the
 * provider. Dispose closes both the stream and the connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using Microsoft.Data.Sqlite;
using Dapper;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;

namespace Lanbedex.Importers.MineSight.BlockModel
{
    internal abstract class MineSightBlockModelReaderBase : IDisposable
    {
        protected MineSightBlockModelReaderBase(MineSightBlockProvider parent)
        {
            /// Block model stream
            BmfStream = File.OpenRead(parent.Settings.FilePathBMF);

            /// Preallocate to buffer
            Buffer = new byte[parent.Properties.BlockSizeInBytes];
            
            Parent = parent;

            /// Sub-blocked model, connect to database
            if (Parent.Properties.IsSubBlocked)
            {
                // Only sub-blocked models get a connection; otherwise Connection stays null.
                Connection = new SqliteConnection($"Data Source={Parent.Settings.FilePathSubBlock}");
            }
        }

        protected Stream BmfStream { get; }
        protected IDbConnection Connection { get; }
        protected byte[] Buffer { get; }
        protected MineSightBlockProvider Parent { get; }

        internal abstract bool GetBlockData();
        internal abstract bool GetSubBlockData(out List<(int, double)> sbData);

        internal abstract bool GetBlockGeometry();
        internal abstract bool GetSubBlockGeometry();

        public void Dispose()
        {
            BmfStream?.Dispose();
            Connection?.Dispose();
        }
        
        protected void ParseValue(MineSightBlockColumn colDef)
        {
            // Takes the column's 32-bit word from Buffer, keeps the mask bits and shifts them
            // down; >>> fills with zeros, so a set top bit is not sign-extended.
            int num = ((int)BitConverter.ToUInt32(Buffer, colDef.StartReadOffset) & (int)colDef.BitMask) >>> colDef.BitShift;
            double rv;
            // Codes 0 and 1 mean no value and real values start at code 2. For example, code 7
            // with minimum 0.5 and precision 0.1 gives 0.5 + 0.1 × 5 = 1.0.
            if (num < 2)
            {
                rv = Parent.Settings.NullValue;
            }
            else
            {
                rv = colDef.MinValue + colDef.Precision * (num - 2);

                // Decoded values below zero are also reported as the configured null value.
                if (rv < 0)
                {
                    rv = Parent.Settings.NullValue;
                }
            }

            Parent.AddColumnDouble(colDef.Index, rv);
        }

    }

    /// <summary>
    /// Row shape for Dapper queries of a sub-block table: a block key and its encoded data.
    /// </summary>
    internal class KeyDataPair
    {
        public int Key { get; set; }

        public byte[] Data { get; set; }
    }
}
