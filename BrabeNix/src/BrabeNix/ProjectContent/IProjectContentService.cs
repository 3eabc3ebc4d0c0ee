/*
 * Declares how local project entries are linked to hub references, given modification and update
 * statuses, staged and published. Entries are staged one at a time, the returned id lets
 * SetStagedEntryAsync attach a modified entity, and then the whole stage is either published or
 * dropped.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Publish;
using BrabeNix.EntryService;
using BrabeNix.Stage;

namespace BrabeNix.ProjectContent
{
    /// <summary>
    /// Modification statuses are snake_case strings, not enum members, so they are compared as
    /// text.
    /// </summary>
    public static class ModificationStatus
    {
        public const string NotLinked = "not_linked";
        public const string Modified = "modified";
        public const string UpToDate = "up_to_date";
        public const string Staged = "staged";
        public const string StagedModified = "staged_modified";
        public const string Deleted = "deleted";

        public const string Unknown = "unknown";
    }

    /// <summary>
    /// Unknown and UpToDate here have the same text as their ModificationStatus namesakes, so a
    /// bare value only says which set it belongs to through its context.
    /// </summary>
    public static class UpdateStatus {
        public const string Unknown = "unknown";
        public const string NotAssociated = "not_associated";
        public const string UpToDate = "up_to_date";
        public const string UpdateAvailable = "update_available";
        public const string ChildrenUpdateAvailable = "children_update_available";
    }

    public interface IProjectContentService
    {
        Task AssociateEntityAsync(string projectPath, Reference reference);
        Task<IEnumerable<ProjectEntry>> GetProjectEntriesAsync(string projectPath);

        Task<Dictionary<string, Reference>> GetEntriesTrackedReferencesAsync();

        Task<Dictionary<string, Reference>> GetEntriesCurrentReferencesAsync();

        Task<string> GetModificationStatusAsync(string projectPath);

        Task<string> GetUpdateStatusAsync(string projectPath);

        /// <summary>
        /// The long returned is the id SetStagedEntryAsync takes to attach a modified entity to
        /// that staged entry.
        /// </summary>
        Task<long> StageProjectEntryAsync(string projectPath);

        Task<IEnumerable<StagedEntry>> GetStagedEntriesAsync();

        Task RemoveLinkAsync(string projectPath);

        Task RequestUpdateAsync(string projectPath);

        Task RequestRefreshAsync(string projectPath);

        Task<bool> RefreshStatusAsync();

        Task SetStagedEntryAsync(long id, Entity ModifiedEntity);

        Task PublishStageAsync();

        Task DropStageAsync();

        Task<Entity> GetOriginalEntityAsync(string projectPath);
    }
}
