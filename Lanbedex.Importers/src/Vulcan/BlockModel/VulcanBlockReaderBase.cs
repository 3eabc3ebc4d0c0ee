/*
 * Base for the format-specific readers. It holds the source stream, the parsed Properties and a
 * name-to-index map of block variables. It also decides whether the stream is closed on dispose.
 * Subclasses provide Reset and ReadBlock.
 */
using Lanbedex.Importers.Common.BlockModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace Lanbedex.Importers.Vulcan.BlockModel;
#nullable disable
internal abstract class VulcanBlockReaderBase : IDisposable {
    private bool _closeStreamOnDispose;
    internal Dictionary<string, int> BlockVariableIndex { get; } = new Dictionary<string, int>();

    internal VulcanBlockReaderBase(Stream stream, bool closeStreamOnDispose) {
        BaseStream = stream;
        _closeStreamOnDispose = closeStreamOnDispose;
    }

    internal Stream BaseStream { get; }

    internal VulcanPropertiesBase Properties { get; set; }

    /// <summary>
    /// Seeks relative to the current position, so a negative count moves backwards.
    /// </summary>
    internal void Skip(int nBytes) {
        BaseStream.Seek(nBytes, SeekOrigin.Current);
    }

    internal abstract void Reset();

    public abstract bool ReadBlock(long recordId, IColumnReader columnReader, out BlockRecord br);

    /// <summary>
    /// Closes the stream only when the reader was created to own it; a caller-owned stream stays
    /// open.
    /// </summary>
    public virtual void Dispose() {
        if( _closeStreamOnDispose ) {
            BaseStream?.Close();
        }
    }
}
