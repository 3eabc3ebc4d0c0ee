using System.Collections.Generic;
using System.Linq;
using Hub.Api.Mm.V1.Publish;
using BrabeNix.EntityLinks;

namespace BrabeNix.Stage
{
    /// <summary>
    /// In-memory stage; indexes start at 1 and are not reused until the stage is dropped.
    /// </summary>
    public class StageService : IStageService
    {
        private readonly List<StagedEntry> _stagedEntries = new List<StagedEntry>();
        private long _nextIndex = 1;

        /// <summary>
        /// A path already staged keeps its entry and index; only a given parent or data replace
        /// what it holds.
        /// </summary>
        public StagedEntry StageEntry(EntityLink entityLink, long? parentIndex, Entity entryData = null)
        {
            var stagedEntry = _stagedEntries.FirstOrDefault(o => o.ProjectPath == entityLink.ProjectPath);
            if (stagedEntry == null)
            {
                stagedEntry = new StagedEntry(_nextIndex++, parentIndex, entityLink, entryData);
                _stagedEntries.Add(stagedEntry);
                return stagedEntry;
            }

            stagedEntry.ParentIndex = parentIndex ?? stagedEntry.ParentIndex;
            stagedEntry.EntryData = entryData ?? stagedEntry.EntryData;
            return stagedEntry;
        }

        /// <summary>
        /// Throws InvalidOperationException for an index that is not staged.
        /// </summary>
        public void UpdateStagedEntryData(long index, Entity modifiedEntryData)
        {
            UpdateStagedEntryData(_stagedEntries.First(o => o.Index == index), modifiedEntryData);
        }

        public void UpdateStagedEntryData(StagedEntry stagedEntry, Entity modifiedEntryData)
        {
            stagedEntry.EntryData = modifiedEntryData;
        }

        public IEnumerable<StagedEntry> GetStagedEntries()
        {
            return _stagedEntries.ToList();
        }

        public bool IsEntryStaged(string projectPath)
        {
            return _stagedEntries.Any(o => o.ProjectPath == projectPath);
        }

        public void DropStage()
        {
            _stagedEntries.Clear();
            _nextIndex = 1;
        }
    }
}
