/*
 * Declares the contract for linking a local project to the hub: starting up, reporting status and
 * synchronised entries through events, pushing and pulling entities, browsing tenancies down to
 * folder contents, and checking permissions on objects.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeNix
{
    /// <summary>
    /// StartAsync is expected to run before the other members.
    /// </summary>
    public interface IBrabeNixService
    {
        Task StartAsync();
        event EventHandler<NexusStatusChangedEventArgs> IntegrationStatusChanged;
        /// <summary>
        /// This event carries only plain EventArgs, so the current entries have to be read through
        /// GetSynchronisedEntries.
        /// </summary>
        event EventHandler<EventArgs> SynchronisedEntriesChanged;
        Task UnlinkProjectAsync();
        BrabeNixStatus GetStatus();
        Task RefreshEntryAsync(string localPath);
        Task UpdateEntryAsync(string localPath);
        IEnumerable<SynchronisedEntry> GetSynchronisedEntries();
        Task RefreshEntityLinksAsync();
        Task<DataHubHost.IDataHubHost> GetDataHubHostAsync();
        Task<string> GetAppletUrlAsync(string appletName);
        /// <summary>
        /// Returns the published entity id and its new version id.
        /// </summary>
        Task<(Guid EntityId, Guid VersionId)> PushAsync(string projectPath, EntryService.IContentEntryService entryService, Guid? entityId = null);
        /// <summary>
        /// Gives the same kind of result as the entry-service overload, but the content is named by
        /// object type and subtype.
        /// </summary>
        Task<(Guid EntityId, Guid VersionId)> PushAsync(string projectPath, ObjectType objectType, string objectSubtype, Guid? entityId = null);
        Task<Guid> PullAsync(string projectPath, Guid entityId);
        /// <summary>
        /// This overload names one specific version, while the overload above takes only the entity
        /// id.
        /// </summary>
        Task<Guid> PullAsync(string projectPath, Guid entityId, Guid versionId);
        /// <summary>
        /// Browsing goes tenancy, workspace, project, root folder, folder content, and each call
        /// takes the id of the level above it.
        /// </summary>
        Task<IEnumerable<TenancyDescriptor>> GetTenanciesAsync(bool forceRefresh = false);
        Task<IEnumerable<WorkspaceDescriptor>> GetWorkspacesAsync(Guid tenancyId, bool forceRefresh = false);
        Task<IEnumerable<ProjectDescriptor>> GetProjectsAsync(Guid workspaceId, bool forceRefresh = false);
        Task<NexusFolderDescriptor> GetProjectRootFolderAsync(Guid projectId, bool forceRefresh = false);
        Task<FolderContent> GetFolderContentAsync(Guid folderId, bool forceRefresh = false);
        Task<bool> AddToFolderAsync(Guid folderId, Guid entityId, string name);
        /// <summary>
        /// userId is optional.
        /// </summary>
        Task<bool> CheckObjectPermissionAsync(string objectId, Hub.Api.Mm.V1.Permission.Permission.Types.Privilege privilegeType, string userId = null);
        /// <summary>
        /// Batch form of the single-object check, giving one bool for each object id key.
        /// </summary>
        Task<Dictionary<string, bool>> CheckObjectsPermissionsAsync(string[] objectIds, Hub.Api.Mm.V1.Permission.Permission.Types.Privilege privilegeType, string userId = null);
        /// <summary>
        /// Checks several privileges per object and returns one result keyed by object id.
        /// </summary>
        Task<Dictionary<string, PermissionsManager.PermissionsManager.PermissionResult>> CheckObjectsPermissionsAsync(string[] objectIds, Hub.Api.Mm.V1.Permission.Permission.Types.Privilege[] privilegeType, string userId = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unlike the overload above, this takes no privilege list, yet it returns the same
        /// per-object result type.
        /// </summary>
        Task<Dictionary<string, PermissionsManager.PermissionsManager.PermissionResult>> GetObjectsPermissionsAsync(string[] objectIds, string userId = null);
        Task<NexusObjectDescriptorsResponse> DescribeObjectsAsync(IEnumerable<Guid> objectIds);
    }
}
