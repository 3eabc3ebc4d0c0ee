/*
 * Holds the MineSight provider's file choices and decodes sub-block values that are packed as
 * run-length bytes. The settings list file filters for the project control, block model and
 * sub-block files, and check that the chosen files exist. MineSightSubBlockField works out how
 * many bits one value takes from a code item's range and precision. MineSightSubBlockFieldCache
 * unpacks a block's bytes into runs of sub-block values and keeps the last decoded block, so
 * repeated lookups on that block reuse it.
 */
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;
using Lanbedex.Importers.MineSight.Common;

namespace Lanbedex.Importers.MineSight.BlockModel;

public class MineSightBlockProviderSettings : IBlockProviderSettings
{
    public IReadOnlyList<FileFilter> PCFFileFilters => [new FileFilter("MineSight Project Control File (*10.dat)", "*10.dat") ];
    public IReadOnlyList<FileFilter> BMFFileFilters => [ new FileFilter("MineSight Block Model File (*15.dat)", "*15.dat") ];

    public IReadOnlyList<FileFilter> SubBlockFilters => [new FileFilter("MineSight Sub-Block Model File (*.subblock)", "*.subblock")];

    public bool Validate(out IReadOnlyList<string> errors)
    {
        var errorList = new List<string>();

        // With DoValidate false, no file is checked and validation passes with no errors.
        if (DoValidate)
        {
            if (string.IsNullOrWhiteSpace(FilePathPCF) || !File.Exists(FilePathPCF))
            {
                errorList.Add("Unable to read specified PCF file (File 10). Please ensure that the file exists.");
            }
            if (string.IsNullOrWhiteSpace(FilePathBMF) || !File.Exists(FilePathBMF))
            {
                errorList.Add("Unable to read specified block model file (File 15). Please ensure that the file exists.");
            }
            // The sub-block file is optional and is only checked when a path is given.
            if(!string.IsNullOrWhiteSpace(FilePathSubBlock) && !File.Exists(FilePathSubBlock))
            {
                errorList.Add("Unable to read specified sub-block file. Please ensure that the file exists.");
            }
        }

        errors = errorList;
        return errorList.Count == 0;
    }

    public bool DoValidate { get; set; } = false;
    public string? FilePathPCF { get; set; }
    public string? FilePathBMF { get; set; }
    public string? FilePathSubBlock { get; set; }
    public double NullValue { get; set; } = double.NaN;
}

public class MineSightSubBlockField
{
    private MineSightBlockCodeItem _codeItem;

    internal MineSightSubBlockField(MineSightBlockCodeItem codeItem)
    {
        _codeItem = codeItem;
        // Bits needed to hold a value index: ceil(log2((Max - Min) / Prec)). For example Min 0,
        // Max 10, Prec 0.1 gives 100 steps and 7 bits. A zero range (log of 0, negative infinity)
        // needs no bits.
        FieldRLELength = (int)Math.Max(0, Math.Ceiling(Math.Log((_codeItem.Max - _codeItem.Min) / _codeItem.Prec, 2)));
    }

    public int TableID => _codeItem.Idx;
    public float Min => _codeItem.Min;
    public float Max => _codeItem.Max;
    public float Precision => _codeItem.Prec;
    public string FieldName => _codeItem.Name;
    public int FieldRLELength { get; }
    public override string ToString() => $"{FieldName} : {FieldRLELength} bits, {Min} -> {Max}, {Precision} increments";
}

internal class MineSightSubBlockFieldCache
{
    internal MineSightSubBlockFieldCache(MineSightSubBlockField sbField, MineSightBlockColumn mappedColumn, int blockRLELength)
    {
        Field = sbField;
        Column = mappedColumn;
        BlockRLELength = blockRLELength;
    }

    /// <summary>
    /// Packed bytes keyed by block index. This class only reads the dictionary; its entries come
    /// from whoever holds the cache.
    /// </summary>
    internal Dictionary<ulong, byte[]> CachedRaws { get; } = new Dictionary<ulong, byte[]>();
    internal MineSightSubBlockField Field { get; }
    internal MineSightBlockColumn Column { get; }
    internal int BlockRLELength { get; }
    private ulong CachedBlockIndex { get; set; } = ulong.MaxValue;
    private List<(int sbIndex, int value)> _cachedSbValues = new List<(int sbIndex, int value)>();
    public override string ToString() => $"{Field.FieldName} : Column {Column}";

    internal bool TryGetValueAtSubblock(ulong blockIndex, int sbIndex, out int value)
    {
        // CachedBlockIndex starts at no block, so the first call always unpacks.
        if(CachedBlockIndex != blockIndex)
        {
            RefreshCache(blockIndex);
        }

        // No bytes were stored for this block, so there is no value to return.
        if(_cachedSbValues.Count == 0)
        {
            value = -1;
            return false;
        }

        (int sbIndex, int value) nextKey = _cachedSbValues.FirstOrDefault(sbv => sbv.sbIndex > sbIndex);
        // Entries hold cumulative run ends, so the first end greater than sbIndex marks its run.
        // With runs of 3 and 5, the entries are (3, A) and (8, B): indices 0 to 2 give A, and 3 to
        // 7 give B. When no end is greater, FirstOrDefault yields (0, 0), which this check treats
        // as out of range.
        if(nextKey.sbIndex == 0 && nextKey.value == 0)
        {
            throw new Exception($"Sub-block index ({sbIndex}) out of range on block ({blockIndex})");
        }

        value = nextKey.value;
        return true;
    }

    private void RefreshCache(ulong blockIndex)
    {
        CachedBlockIndex = blockIndex;
        _cachedSbValues.Clear();

        if (CachedRaws.TryGetValue(blockIndex, out var raws))
        {
            var bitLength = BlockRLELength + Field.FieldRLELength;

            // The low BlockRLELength bits of an entry hold the run length. For BlockRLELength 5,
            // this mask is 0x1F.
            uint cMaskGetSubblockCount = ~0u;
            cMaskGetSubblockCount <<= 32 - BlockRLELength;
            cMaskGetSubblockCount >>= 32 - BlockRLELength;

            // Keeps bits BlockRLELength up to bitLength, which hold the value. With BlockRLELength
            // 5 and FieldRLELength 7 (bitLength 12), the mask is 0xFE0, and the shift below turns
            // it into a value index from 0 to 127.
            uint cMaskGetBlockValue = ~0u;
            cMaskGetBlockValue >>= BlockRLELength;
            cMaskGetBlockValue <<= BlockRLELength;
            cMaskGetBlockValue <<= 32 - bitLength;
            cMaskGetBlockValue >>= 32 - bitLength;

            ulong runningRaws = 0;
            int bitsUsedInRunning = 0;
            int extractedCount = 0;
            int rawsIndex = 0;
            // Bytes are added little-endian above the bits already buffered until one whole entry
            // is available, and entries are then taken from the low end. Leftover bits after the
            // last byte that do not fill an entry are dropped.
            while (rawsIndex < raws.Length || bitsUsedInRunning >= bitLength)
            {
                if (bitsUsedInRunning < bitLength)
                {
                    runningRaws += (ulong)raws[rawsIndex] << bitsUsedInRunning;
                    bitsUsedInRunning += 8;
                    rawsIndex++;
                    continue;
                }

                int sbCount = (int)(runningRaws & cMaskGetSubblockCount);
                int sbValue = (int)((runningRaws & cMaskGetBlockValue) >> BlockRLELength);
                extractedCount += sbCount;

                // Runs of length zero advance nothing and are not stored.
                if (sbCount > 0)
                {
                    _cachedSbValues.Add((extractedCount, sbValue));
                }

                runningRaws >>= bitLength;
                bitsUsedInRunning -= bitLength;
            }

            // Sub-block indices up to 24 must resolve, so any left uncovered by the runs get a
            // trailing run with value 0.
            if (extractedCount < 25)
            {
                _cachedSbValues.Add((25, 0));
            }
        }
    }
}
