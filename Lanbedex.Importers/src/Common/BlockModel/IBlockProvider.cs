/*
 * Defines what a block model reader supplies: a name and file filters, a settings object that
 * checks itself and reports error messages, and Peek and Open calls that return success flags.
 * Column descriptions come from GetColumns. Block values are pushed column by column into a
 * caller-supplied IColumnReader, either in sequence or by block ID. The block's geometry is read
 * from CurrentBlock.
 */
using Lanbedex.Importers.Common.Misc;
using System.Collections.Generic;

namespace Lanbedex.Importers.Common.BlockModel
{
    public interface IBlockProviderSettings
    {
        bool Validate(out IReadOnlyList<string> errors);
    }

    public interface IBlockProvider <TSettings>
        where TSettings : IBlockProviderSettings
    {
        #region File details
        string ProviderName { get; }
        IReadOnlyList<FileFilter> Filters { get; }
        #endregion File details

        #region Settings
        TSettings Settings { get; }
        #endregion

        #region Query and metadata

        int BlockCount { get; }

        bool Peek();
        bool Open();

        IReadOnlyList<IBlockColumn> GetColumns();
        bool CanSequentialRead { get; }
        bool CanRandomRead { get; }

        bool LoadNextBlock(IColumnReader col);
        bool LoadBlock(long blockID, IColumnReader col);
        BlockRecord CurrentBlock { get; }

        bool Validate(out IReadOnlyList<string> errors);
        #endregion Query and metadata
    }
}
