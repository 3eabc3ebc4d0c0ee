using System.Collections.Generic;
using System.IO;
using System.Text;
using Lanbedex.Importers.Common.BlockModel;

namespace Program.Tests.Importers
{
    /// <summary>Collects the column values of one block, and writes test files.</summary>
    class Cols : IColumnReader
    {
        public readonly Dictionary<int, object> V = new();
        public void ReadDouble(int column, double value) => V[column] = value;
        public void ReadString(int column, string value) => V[column] = value;

        public static List<(BlockRecord B, Dictionary<int, object> V)> ReadAll<T>(IBlockProvider<T> p) where T : IBlockProviderSettings
        {
            var list = new List<(BlockRecord, Dictionary<int, object>)>();
            Cols c;
            while (p.LoadNextBlock(c = new Cols()))
                list.Add((p.CurrentBlock, c.V));
            return list;
        }

        public static string TempFile(string name)
        {
            var dir = Directory.CreateTempSubdirectory("importers").FullName;
            return Path.Combine(dir, name);
        }
    }

    /// <summary>Writes values in either byte order.</summary>
    class Bin
    {
        public readonly MemoryStream M = new();
        readonly bool _be;
        public Bin(bool bigEndian = true) => _be = bigEndian;

        Bin Put(byte[] b) { if (_be && System.BitConverter.IsLittleEndian) System.Array.Reverse(b); M.Write(b); return this; }
        public Bin I(int v) => Put(System.BitConverter.GetBytes(v));
        public Bin H(short v) => Put(System.BitConverter.GetBytes(v));
        public Bin Z(int n) { M.Write(new byte[n]); return this; }
        public Bin U(uint v) => Put(System.BitConverter.GetBytes(v));
        public Bin L(long v) => Put(System.BitConverter.GetBytes(v));
        public Bin F(float v) => Put(System.BitConverter.GetBytes(v));
        public Bin D(params double[] v) { foreach (var d in v) Put(System.BitConverter.GetBytes(d)); return this; }
        public Bin Raw(byte[] b) { M.Write(b); return this; }
        public Bin S(string s) { M.Write(Encoding.Latin1.GetBytes(s)); M.WriteByte(0); return this; }
        public Bin Text(string s, int width) { var b = new byte[width]; Encoding.Latin1.GetBytes(s).CopyTo(b, 0); M.Write(b); return this; }
        public byte[] Bytes => M.ToArray();
        public string Save(string name) { var f = Cols.TempFile(name); File.WriteAllBytes(f, Bytes); return f; }
    }
}
