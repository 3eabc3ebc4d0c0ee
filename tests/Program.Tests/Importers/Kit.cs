using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Lanbedex.Importers.Common.BlockModel;

namespace Program.Tests.Importers;

/// <summary>Collects the column values of one block (numbers to 6 places); writes test files.</summary>
class Cols : IColumnReader
{
    /// <summary>
    /// Values are sorted by column index, so V.Values comes out in column order whatever order the
    /// provider reports them in.
    /// </summary>
    public readonly SortedDictionary<int, object> V = new();
    /// <summary>
    /// Rounding to 6 places hides float error from single precision and from rotation.
    /// </summary>
    public void ReadDouble(int column, double value) => V[column] = Math.Round(value, 6);
    public void ReadString(int column, string value) => V[column] = value;

    public static List<(BlockRecord B, object[] V)> ReadAll<T>(IBlockProvider<T> p) where T : IBlockProviderSettings
    {
        var list = new List<(BlockRecord, object[])>();
        Cols c;
        // A fresh collector per block keeps values from carrying over. CurrentBlock is read right
        // after each load.
        while (p.LoadNextBlock(c = new Cols()))
            list.Add((p.CurrentBlock, c.V.Values.ToArray()));
        return list;
    }

    public static (double, double, double) At(BlockRecord b) => (Math.Round(b.Centroid.X, 6), Math.Round(b.Centroid.Y, 6), Math.Round(b.Centroid.Z, 6));
    public static (double, double, double) Size(BlockRecord b) => (b.Width, b.Depth, b.Height);
    /// <summary>
    /// Each call makes a new subdirectory, so tests can reuse file names.
    /// </summary>
    public static string TempFile(string name) => Path.Combine(Directory.CreateTempSubdirectory("importers").FullName, name);
}

/// <summary>Writes values in either byte order.</summary>
class Bin
{
    public readonly MemoryStream M = new();
    readonly bool _be;
    public Bin(bool bigEndian = true) => _be = bigEndian;

    /// <summary>
    /// This reverses the fresh array from GetBytes in place, so with _be set the bytes come out
    /// big-endian on little-endian hosts.
    /// </summary>
    Bin Put(byte[] b) { if (_be) Array.Reverse(b); M.Write(b); return this; }
    public Bin H(short v) => Put(BitConverter.GetBytes(v));
    public Bin I(int v) => Put(BitConverter.GetBytes(v));
    public Bin L(long v) => Put(BitConverter.GetBytes(v));
    public Bin F(float v) => Put(BitConverter.GetBytes(v));
    public Bin D(params double[] v) { foreach (var d in v) Put(BitConverter.GetBytes(d)); return this; }
    public Bin Z(int n) => Raw(new byte[n]);
    /// <summary>
    /// Raw bytes are written as given and never reversed.
    /// </summary>
    public Bin Raw(byte[] b) { M.Write(b); return this; }
    /// <summary>
    /// The string is Latin-1, ended by a zero byte.
    /// </summary>
    public Bin S(string s) => Raw(Encoding.Latin1.GetBytes(s + "\0"));
    /// <summary>
    /// The string is zero-padded to width. One longer than width throws in CopyTo.
    /// </summary>
    public Bin Text(string s, int width) { var b = new byte[width]; Encoding.Latin1.GetBytes(s).CopyTo(b, 0); return Raw(b); }
    public byte[] Bytes => M.ToArray();
    public string Save(string name) { var f = Cols.TempFile(name); File.WriteAllBytes(f, Bytes); return f; }
}
