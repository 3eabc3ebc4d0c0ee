/*
 * Declares a stage built entry by entry: StageEntry adds an entity link, optionally under a parent
 * index, its data can later be replaced by index or by StagedEntry, and DropStage discards it.
 */
using System.Collections.Generic;
using Hub.Api.Mm.V1.Publish;
using BrabeNix.EntityLinks;

namespace BrabeNix.Stage
{
    public interface IStageService
    {
        StagedEntry StageEntry(EntityLink entityLink, long? parentIndex, Entity entryData = null);
        void UpdateStagedEntryData(long index, Entity modifiedEntryData);
        void UpdateStagedEntryData(StagedEntry stagedEntry, Entity modifiedEntryData);
        IEnumerable<StagedEntry> GetStagedEntries();
        bool IsEntryStaged(string projectPath);

        void DropStage();
    }
}
