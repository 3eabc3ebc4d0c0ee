/*
 * Exposes a Vulcan block model through the common IBlockProvider interface. Each constructor gets
 * a format-specific reader from VulcanBlockReaderFactory, and every member delegates to that
 * reader and its Properties. Blocks are read only in sequence: LoadNextBlock advances a record
 * counter and asks the reader for that record. Open and Peek only reset the reader. Dispose
 * releases the reader.
 */
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Misc;
using System.Collections.Generic;
using System.IO;

namespace Lanbedex.Importers.Vulcan.BlockModel;

public class VulcanBlockProvider : IBlockProvider<VulcanBlockProviderSettings> {

    public VulcanBlockProvider(string fileName, VulcanBlockProviderSettings settings) {
        Settings = settings;
        // The factory opens the file itself, and the reader closes that stream on dispose.
        Reader = VulcanBlockReaderFactory.CreateVulcanReader(fileName, settings.DoCorruptCheck);
    }
    public VulcanBlockProvider(Stream stream, VulcanBlockProviderSettings settings, bool closeStreamOnDispose = true) {
        Settings = settings;
        Reader = VulcanBlockReaderFactory.CreateVulcanReader(stream, closeStreamOnDispose, settings.DoCorruptCheck);
    }

    internal VulcanBlockReaderBase Reader { get; }

    public VulcanPropertiesBase Properties => Reader.Properties;

    public string ProviderName => "Vulcan Block Model";

    public IReadOnlyList<FileFilter> Filters => [
        new FileFilter("Vulcan Block Model (*.bmf)", "*.bmf"),
    ];

    public VulcanBlockProviderSettings Settings { get; internal set; }

    public int BlockCount => Reader.Properties.NumBlocks;

    /// <summary>
    /// Starts at -1 so that the first LoadNextBlock asks the reader for record 0.
    /// </summary>
    long RecordID = -1;

    public bool Peek() {
        Reader.Reset();
        return true;
    }

    public bool Open() {
        Reader.Reset();
        return true;
    }

    public IReadOnlyList<IBlockColumn> GetColumns() => Reader.Properties.BlockVariables;

    public bool CanSequentialRead => true;

    public bool CanRandomRead => false;

    public bool LoadNextBlock(IColumnReader columnReader) {
        RecordID++;
        // CurrentBlock changes only when a record is read; on false it keeps the last block that
        // loaded.
        if( Reader.ReadBlock(RecordID, columnReader, out BlockRecord br)) {
            CurrentBlock = br;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Random access is not supported, matching CanRandomRead being false.
    /// </summary>
    public bool LoadBlock(long blockID, IColumnReader columnReader) => throw new System.NotSupportedException("Vulcan block provider does not support random reads.");

    public BlockRecord CurrentBlock { get; private set; }

    public bool Validate(out IReadOnlyList<string> errors) {
        errors = new List<string>();
        return true;
    }

    public void Dispose() {
        Reader?.Dispose();
    }
}
