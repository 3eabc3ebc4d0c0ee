/*
 * Wraps a binary reader, disposes it, and answers column lookups by name. A subclass fills
 * Remappings through GenerateRemappings, and lookups try the remapped name before the original
 * one.
 */
using Lanbedex.Importers.Datamine.Common.Columns;
using Lanbedex.Importers.Datamine.Common.Reader;

namespace Lanbedex.Importers.Datamine.Common.Interpreter
{
    public abstract class FileInterpreterBase : IDisposable
    {
        protected abstract void GenerateRemappings();
        internal FileInterpreterBase(BaseBinaryDataReader reader)
        {
            Reader = reader;
        }

        #region IDisposable

        public virtual void Dispose()
        {
            Reader?.Dispose();
        }

        #endregion IDisposable
        internal BaseBinaryDataReader Reader { get; }
        public IReadOnlyDictionary<string, ColumnRemapping> Remappings { get; protected set; }
        public IReadOnlyList<ColumnComposite> GetCompositeColumns()
        {
            // Implicit columns have record position 0, so they sort ahead of the stored ones.
            return Reader.ColumnDefinitions.OrderBy(k => k.Value!.Positions.First().RecordPositionID).Select(kvp => kvp.Value!).ToList();
        }
        public ColumnComposite? GetColumnDefinition(string originalName)
        {
            // The remapped name wins only if the reader actually has that column; otherwise the
            // original name is tried.
            if (Remappings.TryGetValue(originalName, out var remapped) && Reader.ColumnDefinitions.TryGetValue(remapped.RemappedName, out var remappedCol))
            {
                return remappedCol;
            }
            if (Reader.ColumnDefinitions.TryGetValue(originalName, out var colDef))
            {
                return colDef;
            }
            // A null result means neither name matched, which HasColumnDefinition reports as
            // false.
            return null;
        }
        public bool HasColumnDefinition(string originalName)
        {
            return GetColumnDefinition(originalName) is not null;
        }
    }
}
