/*
 * Chooses a block model reader by matching the file name against one glob pattern per provider,
 * where the first match wins, then Print opens it, lists its columns and streams every block
 * through one Values reader. All blocks are counted, but only the first N are printed.
 */
using System.IO.Enumeration;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Datamine.BlockModel;
using Lanbedex.Importers.MineSight.BlockModel;
using Lanbedex.Importers.Surpac.BlockModel;
using Lanbedex.Importers.Vulcan.BlockModel;

/// <summary>
/// `blockmodel FILE [N]`: opens a block model with the provider whose file filter matches the
/// file name, prints how many blocks it holds and the first N (default 5). A MineSight PCF
/// (NAME10.dat) is read with its NAME15.dat and, when present, NAME.subblock beside it.
/// </summary>
static class BlockModelCommand
{
    public static Task RunAsync(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: blockmodel FILE [N]   (*.mdl, *.bmf, *.dm, *10.dat)");
            return Task.CompletedTask;
        }
        var file = args[0];
        // int.Parse throws when N is not a number.
        var first = args.Length > 1 ? int.Parse(args[1]) : 5;
        // The patterns are the ones each provider's Filters names.
        var readers = new (string Pattern, Action Read)[]
        {
            ("*.mdl", () => { using var p = new SurpacBlockProvider(new SurpacBlockProviderSettings(), file); Print(p, first); }),
            ("*.bmf", () => { var p = new VulcanBlockProvider(file, new VulcanBlockProviderSettings()); Print(p, first); p.Dispose(); }),
            ("*.dm", () => { using var p = new DatamineBlockProvider(new DatamineBlockProviderSettings(), file); Print(p, first); }),
            ("*10.dat", () => { using var p = new MineSightBlockProvider(MineSightFiles(file)); Print(p, first); }),
        };
        // FileSystemName.MatchesSimpleExpression ignores case by default, so "PIT.MDL" matches
        // "*.mdl"; with no match FirstOrDefault yields a default tuple whose Read is null.
        var reader = readers.FirstOrDefault(r => FileSystemName.MatchesSimpleExpression(r.Pattern, Path.GetFileName(file)));
        if (reader.Read == null)
            Console.Error.WriteLine("No block model provider reads " + file);
        else
            reader.Read();
        return Task.CompletedTask;
    }

    static MineSightBlockProviderSettings MineSightFiles(string pcf)
    {
        // The range drops the "10.dat" suffix: "pit10.dat" gives the stem "pit", hence "pit15.dat"
        // and "pit.subblock".
        var stem = pcf[..^"10.dat".Length];
        var subBlocks = stem + ".subblock";
        return new MineSightBlockProviderSettings
        {
            FilePathPCF = pcf,
            FilePathBMF = stem + "15.dat",
            FilePathSubBlock = File.Exists(subBlocks) ? subBlocks : null,
        };
    }

    static void Print<T>(IBlockProvider<T> provider, int first) where T : IBlockProviderSettings
    {
        if (!provider.Open())
            throw new InvalidDataException("The block model could not be opened.");
        var columns = provider.GetColumns();
        Console.WriteLine($"{provider.ProviderName}; columns: {string.Join(", ", columns.Select(c => c.ColumnName))}");
        var values = new Values(columns.Count);
        var count = 0;
        // The loop reads to the end so count is the full block total; blocks past the first N are
        // read but skipped.
        for (; provider.LoadNextBlock(values); count++)
        {
            if (count >= first)
                continue;
            var b = provider.CurrentBlock;
            Console.WriteLine($"  centre ({b.Centroid.X:0.###}, {b.Centroid.Y:0.###}, {b.Centroid.Z:0.###}) size {b.Width:0.###} x {b.Depth:0.###} x {b.Height:0.###}"
                + $" rotation ({b.RotationX:0.###}, {b.RotationY:0.###}, {b.RotationZ:0.###}): {values}");
        }
        Console.WriteLine($"{count} blocks");
    }

    /// <summary>Keeps the current block's value of each column.</summary>
    sealed class Values(int count) : IColumnReader
    {
        /// <summary>
        /// Slots are indexed by column position and overwritten in place by each block; nothing
        /// clears them between blocks.
        /// </summary>
        readonly object[] _values = new object[count];
        public void ReadDouble(int column, double value) => _values[column] = value;
        public void ReadString(int column, string value) => _values[column] = value;
        /// <summary>
        /// Doubles are shown with up to four decimals; other values use their own ToString, and a
        /// null slot shows as empty.
        /// </summary>
        public override string ToString() => string.Join(", ", _values.Select(v => v is double d ? d.ToString("0.####") : v));
    }
}
