/*
 * Connects a client application to a remote hub backend and keeps the current tenancy, workspace
 * and project in step with the session. Starting subscribes to authentication, session and
 * entity-link events. Each session change reconnects the comms service and rebuilds the three
 * descriptors from backend entity infos. Push and pull move entities between a local project path
 * and the backend through content entry services chosen by object type. Navigation methods read
 * tenancy, workspace, project and folder catalogs, keeping some results in dictionaries keyed by
 * id until a forced refresh. Start and Stop are serialised by a single-permit semaphore with a
 * second check of the started flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Catalog;
using Hub.Api.Mm.V1.Permission;
using Hub.Api.Mm.V1.Project;
using Hub.Api.Mm.V1.Publish;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using BrabeNix.Authentication;
using BrabeNix.ClientAppInfo;
using BrabeNix.DataHubHost;
using BrabeNix.EntityLinks;
using BrabeNix.EntryService;
using BrabeNix.KeyValueStorage;
using BrabeNix.Licensing;
using BrabeNix.NexusBackendComms;
using BrabeNix.NexusSession;
using BrabeNix.PermissionsManager;
using BrabeNix.ProjectContent;
using BrabeNix.Stage;
using Language = Hub.Api.Mm.V1.Language;
using Project = Hub.Api.Mm.V1.Project.Project;
using Reference = Hub.Api.Mm.V1.Reference;

namespace BrabeNix
{
    public class BrabeNixService : IBrabeNixService, IDisposable, IStartable
    {
        /// <summary>
        /// Single-permit semaphore so the bodies of StartAsync and Stop never overlap; both
        /// re-check _isStarted after acquiring it.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        private IAuthenticationService _authenticationService;
        private ISessionService _sessionService;
        private INexusCommsService _nexusCommsService;
        private IKeyValueStorageService _keyValueStorageService;
        private IEntityLinkService _entityLinkService;
        private IProjectContentService _projectContentService;
        private IClientAppInfoService _clientAppInfoService;
        private ILicenceSessionService _licenceSessionService;
        private IStageService _stageService;
        private ILogger _logger;
        /// <summary>
        /// Holds only the injected entry services that also implement IContentEntryService,
        /// filtered once in the constructor; push and pull choose among these.
        /// </summary>
        private readonly IEnumerable<IContentEntryService> _contentEntryServices;

        /// <summary>
        /// Set inside StartAsync before the session is applied and cleared in Stop; it is the first
        /// value reported by GetStatus.
        /// </summary>
        private bool _isStarted;
        /// <summary>
        /// The handler delegates are kept so UnsubscribeFromEvents removes the exact instances that
        /// were added; a non-null value also marks the subscription as done, so SubscribeToEvents
        /// never adds it twice.
        /// </summary>
        private EventHandler<NexusSessionChangedEventArgs> _sessionChangedHandler;
        private EventHandler<EntityLinkStatusChangedEventArgs> _entityLinkStatusChangedHandler;
        private EventHandler<AuthenticationStatusChangedEventArgs> _authenticationEventHandler;

        /// <summary>
        /// GetTenanciesAsync replaces this whole bag on refresh instead of adding to it, so a
        /// caller still holding the old bag keeps the old set.
        /// </summary>
        private ConcurrentBag<TenancyDescriptor> _tenancies = new ConcurrentBag<TenancyDescriptor>();
        /// <summary>
        /// Keyed by tenancy id; each value is the workspace list read from that tenancy's workspace
        /// catalog.
        /// </summary>
        private ConcurrentDictionary<Guid, List<WorkspaceDescriptor>> _workspaces = new ConcurrentDictionary<Guid, List<WorkspaceDescriptor>>();
        /// <summary>
        /// Keyed by workspace id; each value is the project list read from that workspace's project
        /// catalog.
        /// </summary>
        private ConcurrentDictionary<Guid, List<ProjectDescriptor>> _projects = new ConcurrentDictionary<Guid, List<ProjectDescriptor>>();
        /// <summary>
        /// Project entity payloads keyed by project id, filled by GetProjectEntityAsync and read
        /// back on later calls.
        /// </summary>
        private ConcurrentDictionary<Guid, Project> _projectEntities = new ConcurrentDictionary<Guid, Project>();
        /// <summary>
        /// Consulted by GetProjectRootFolderAsync before any backend call; a hit is returned unless
        /// forceRefresh is set.
        /// </summary>
        private ConcurrentDictionary<Guid, NexusFolderDescriptor> _projectRootFolders = new ConcurrentDictionary<Guid, NexusFolderDescriptor>();
        /// <summary>
        /// Consulted by GetFolderContentAsync before any backend call; a hit is returned unless
        /// forceRefresh is set.
        /// </summary>
        private ConcurrentDictionary<Guid, FolderContent> _folderContents = new ConcurrentDictionary<Guid, FolderContent>();
        /// <summary>
        /// Raised through FireNexusChangedEvent with a fresh status snapshot when the session,
        /// started state or project link changes.
        /// </summary>
        public event EventHandler<NexusStatusChangedEventArgs> IntegrationStatusChanged;

        /// <summary>
        /// Raised when entity links change or the project is unlinked; the args carry no entries,
        /// so subscribers re-read GetSynchronisedEntries.
        /// </summary>
        public event EventHandler<EventArgs> SynchronisedEntriesChanged;

        /// <summary>
        /// Gets the Tenancy descriptor for the current project.
        /// </summary>
        public TenancyDescriptor Tenancy { get; private set; }

        /// <summary>
        /// Gets the Workspace descriptor for the current project.
        /// </summary>
        public WorkspaceDescriptor Workspace { get; private set; }

        /// <summary>
        /// Gets the project descriptor for the current project.
        /// </summary>
        public ProjectDescriptor Project { get; private set; }

        /// <summary>
        /// Passed to the comms service each time SetSessionAsync reconnects; a change takes effect
        /// only at the next reconnect.
        /// </summary>
        public Language Language { get; set; } = Language.English;

        /// <summary>
        /// These wrappers turn a missing optional dependency into an exception at the point of use,
        /// so only the methods that need it fail while the rest of the service keeps working.
        /// </summary>
        private IProjectContentService ProjectContentService => _projectContentService ?? throw new Exception("Project Content Service not configured");

        private IEntityLinkService EntityLinkService => _entityLinkService ?? throw new Exception("Entity Link Service not configured");

        /// <summary>
        /// Only the first six dependencies are required; the rest default to null and are either
        /// checked where used or passed on as they are.
        /// </summary>
        public BrabeNixService(
            IAuthenticationService authenticationService,
            ISessionService sessionService,
            INexusCommsService nexusCommsService,
            IKeyValueStorageService keyValueStorageService,
            IEnumerable<IEntryService> entryServices,
            IStageService stageService,
            IProjectContentService projectContentService = null,
            IEntityLinkService entityLinkService = null,
            IClientAppInfoService clientAppInfoService = null,
            ILicenceSessionService licenceSessionService = null,
            ILogger logger = null)
        {
            _authenticationService = authenticationService;
            _sessionService = sessionService;
            _nexusCommsService = nexusCommsService;
            _keyValueStorageService = keyValueStorageService;
            _entityLinkService = entityLinkService;
            _projectContentService = projectContentService;
            _clientAppInfoService = clientAppInfoService;
            _licenceSessionService = licenceSessionService;
            _stageService = stageService;
            _logger = logger;
            // The `as` cast gives null for services that are not content entry services, and the
            // Where drops them; ToList fixes the list so later lookups do not re-enumerate the
            // injected sequence.
            _contentEntryServices = entryServices.Select(o => o as IContentEntryService).Where(o => o != null).ToList();
        }

        /// <summary>
        /// Gets the synchronised entries for the current project.
        /// </summary>
        public IEnumerable<SynchronisedEntry> GetSynchronisedEntries()
        {
            // The property access throws at once if no entity link service was supplied, while the
            // mapping of each link to a SynchronisedEntry is deferred until the result is
            // enumerated.
            return EntityLinkService.GetEntityLinks().Select(o => o.ToSynchronisedEntry());
        }

        public async Task RefreshEntityLinksAsync()
        {
            // Delegates straight to the content service, which throws if none was supplied.
            await ProjectContentService.RefreshStatusAsync();
        }

        public Task<string> GetAppletUrlAsync(string appletName)
        {
            // Until a session is initialised, any requested applet is replaced by the attach
            // screen.
            if (!_sessionService.IsInitialised)
            {
                // On startup we always want to go to the Attach Project Screen
                appletName = "attach-project";
            }

            // try and find the named applet. Use the homepage if not found.
            if (string.IsNullOrWhiteSpace(appletName) || !_sessionService.TryGetApplet(appletName, out _))
            {
                // For example, asking for "reports" on an initialised session with no such applet
                // falls back to "homepage"; if the session has no homepage either, the lookup
                // below fails and the result is null.
                appletName = "homepage";
            }

            // The lookup runs a second time here because the name may have been replaced above,
            // and only this call yields the URL.
            if (_sessionService.TryGetApplet(appletName, out var appletUrl))
            {
                return Task.FromResult(appletUrl);
            }

            return Task.FromResult<string>(null);
        }

        public Task<IDataHubHost> GetDataHubHostAsync()
        {
            // A new host is built on each call from this service's dependencies; it throws if no
            // project content service was supplied.
            return Task.FromResult<IDataHubHost>(new DataHubHost.DataHubHost(_authenticationService, _sessionService, _keyValueStorageService, ProjectContentService, _clientAppInfoService, _licenceSessionService, _logger, _stageService));
        }

        public async Task RefreshEntryAsync(string projectPath)
        {
            await ProjectContentService.RequestRefreshAsync(projectPath);
        }

        public async Task UpdateEntryAsync(string projectPath)
        {
            await ProjectContentService.RequestUpdateAsync(projectPath);
        }

        /// <summary>
        /// Only reads state and changes nothing, which lets FireNexusChangedEvent call it from any
        /// path, including Stop.
        /// </summary>
        public BrabeNixStatus GetStatus()
        {
            var status = _authenticationService.AuthenticationStatus;

            // Note - this should not be a signal to refresh the grpc connection
            return new BrabeNixStatus(_isStarted,
                _sessionService.IsInitialised,
                Tenancy,
                Workspace,
                Project,
                isConnected: _nexusCommsService.Connected);
        }

        /// <summary>
        /// Disconnects first, then clears links only if a link service exists, clears the stored
        /// session, and finally raises the status and entries events so listeners see the new
        /// state.
        /// </summary>
        public async Task UnlinkProjectAsync()
        {
            await _nexusCommsService.DisconnectAsync(false);
            
            _entityLinkService?.Clear();

            await _sessionService.ClearAsync();
            FireNexusChangedEvent();

            OnNexusEntitiesChanged(EventArgs.Empty);
        }

        public async Task StartAsync()
        {
            // Unlocked fast path for the common already-started case.
            if (_isStarted)
            {
                return;
            }

            try
            {
                await _semaphore.WaitAsync();

                // Second check after acquiring the semaphore covers two callers that both passed
                // the first check.
                if (_isStarted)
                {
                    return;
                }

                _logger?.LogInformation("Starting BrabeNix Service");

                SubscribeToEvents();

                // The flag is set before the session is applied, so the status events raised
                // inside SetSessionAsync already report the service as started.
                _isStarted = true;

                await SetSessionAsync(_sessionService.SessionParams);

                _logger?.LogInformation("BrabeNix Service Started");
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error starting BrabeNix Service");
                // On any failure the descriptors are cleared and a status event is raised; the
                // exception is logged and not rethrown, so the caller learns of it only through
                // status. The flag stays true if the failure came after it was set.
                await SetSessionAsync(null);
            }
            finally
            {
                // Runs on every exit path, including the early return after the second check.
                _semaphore.Release();
            }
        }

        #region Project Integration

        /// <summary>
        /// With a non-empty entityId, the entity's current reference is fetched and sent as Head;
        /// with null or Guid.Empty, Head stays null. First throws if the backend returns no info
        /// for that id.
        /// </summary>
        public async Task<(Guid EntityId, Guid VersionId)> PushAsync(
            string projectPath,
            IContentEntryService entryService,
            Guid? entityId = null)
        {
            Reference headReference = !entityId.HasValue || entityId.Value == Guid.Empty
                ? null
                : (await _nexusCommsService.GetEntityInfosFromEntityIdsAsync(new[] { entityId.ToString() })).First().Reference;

            // Get the entity
            var entity = await entryService.GetEntityAsync(projectPath);

            // The entry service gets the entity before it is sent, and may change it.
            await entryService.PrePublishEntityAsync(projectPath, entity);

            // A single request is wrapped in a bulk request, so the first returned reference
            // belongs to it.
            var publishRequests = new BulkPublishRequest();
            var publishRequest = new PublishRequest
            {
                Entity = entity,
                Head = headReference,
            };

            publishRequests.PublishRequests.Add(publishRequest);

            // Call the Api to do the publish to cloud
            var publishReferences = await _nexusCommsService.PublishEntitiesAsync(publishRequests);

            // Get the response entityId
            var versionReference = publishReferences.References.First();

            // Guid.Parse throws FormatException if the backend returns ids that are not GUIDs.
            return (Guid.Parse(versionReference.EntityId), Guid.Parse(versionReference.VersionId));
        }

        public async Task<(Guid EntityId, Guid VersionId)> PushAsync(string projectPath, ObjectType objectType, string objectSubtype, Guid? entityId = null)
        {
            // Single throws when zero or more than one content entry service claims the type and
            // subtype, so the handlers' CanHandle rules must not overlap.
            var entryService = _contentEntryServices.Single(e => e.CanHandle(objectType, objectSubtype));
            return await PushAsync(projectPath, entryService, entityId);
        }

        /// <summary>
        /// Pulls by entity id alone; the reference leaves VersionId empty.
        /// </summary>
        public async Task<Guid> PullAsync(string projectPath, Guid entityId)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                throw new ArgumentNullException(nameof(projectPath));
            }

            if (entityId == Guid.Empty)
            {
                // Guid.Empty is rejected with ArgumentNullException, the same as a missing path.
                throw new ArgumentNullException(nameof(entityId));
            }

            var reference = new Reference
            {
                EntityId = entityId.ToString(),
            };

            return await PullAsync(projectPath, reference);
        }

        /// <summary>
        /// Pulls one specific version; both ids must be non-empty.
        /// </summary>
        public async Task<Guid> PullAsync(string projectPath, Guid entityId, Guid versionId)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                throw new ArgumentNullException(nameof(projectPath));
            }

            if (entityId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(entityId));
            }

            if (versionId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(versionId));
            }

            var reference = new Reference
            {
                EntityId = entityId.ToString(),
                VersionId = versionId.ToString(),
            };
            
            return await PullAsync(projectPath, reference);
        }

        /// <summary>
        /// Shared core of both pulls: fetch the entity, choose an entry service by the entity's own
        /// metadata, and let that service write it to the project path.
        /// </summary>
        private async Task<Guid> PullAsync(string projectPath, Reference reference)
        {
            var entity = await _nexusCommsService.GetEntityFromReferenceAsync(reference);

            if (entity == null)
            {
                // The error message names the version only when the reference had one.
                if (string.IsNullOrEmpty(reference.VersionId))
                {
                    throw new InvalidOperationException($"Invalid entity reference. EntityId: {reference.EntityId}");
                }
                else
                {
                    throw new InvalidOperationException($"Invalid entity reference. EntityId: {reference.EntityId}, VersionId: {reference.VersionId}");
                }
            }

            var entryMetadata = entity.ToVersionInfo();

            // Unlike PushAsync, the first matching service wins here, so overlapping handlers do
            // not throw on pull.
            var entryService = _contentEntryServices.FirstOrDefault(e => e.CanHandle(entryMetadata));

            if (entryService == null)
            {
                throw new Exception($"No entry service found that can handle the entity type {entryMetadata.ObjectType} with subtype '{entryMetadata.ObjectSubType}'");
            }

            // Returns the pulled version id when the entry service reports success and Guid.Empty
            // when it returns false; Guid.Parse throws if VersionId is not a GUID.
            return await entryService.PostObtainEntityAsync(projectPath, entryMetadata, entity)
                ? Guid.Parse(entryMetadata.VersionId)
                : Guid.Empty;
        }

        #endregion

        #region Navigation

        public async Task<IEnumerable<TenancyDescriptor>> GetTenanciesAsync(bool forceRefresh=false)
        {
            // The cached bag is returned only when it holds at least one tenancy, so an empty
            // result is fetched again on every call.
            if (_tenancies.Any() && !forceRefresh)
            {
                return _tenancies;
            }

            var sitesInfo = await _nexusCommsService.GetSitesInfoAsync();
            var tenancies = new ConcurrentBag<TenancyDescriptor>();

            // Pairs where either part is null are skipped; Item1 supplies the ids and Item2 the
            // name and description.
            foreach (var si in sitesInfo.Where(s => s.Item1 != null && s.Item2 != null))
            {
                tenancies.Add(new TenancyDescriptor(si.Item1.EntityId, si.Item2.Name, si.Item2.Description, si.Item1.VersionId, si.Item1.BranchId));
            }

            _tenancies = tenancies;

            return _tenancies;
        }

        public async Task<IEnumerable<WorkspaceDescriptor>> GetWorkspacesAsync(Guid tenancyId, bool forceRefresh = false)
        {
            if (_workspaces.ContainsKey(tenancyId) && !forceRefresh)
            {
                return _workspaces[tenancyId];
            }

            var siteEntity = await _nexusCommsService.GetEntityFromIdAsync(tenancyId.ToString());
            // Two backend round trips: the site entity, then the workspace catalog it references.
            // A missing site or catalog surfaces as a NullReferenceException.
            var catalogEntity = await _nexusCommsService.GetEntityFromIdAsync(siteEntity.Entity.Site.Catalogs.WorkspaceCatalog.EntityId);

            // Each catalog entry becomes a descriptor holding only its entity id and name.
            var workspaces = catalogEntity.Entity.Catalog.Entry
                .Select(e => new WorkspaceDescriptor(e.Reference.EntityId, e.Name, null, null, null))
                .ToList();

            // Overwrites any earlier list for this tenancy, which is how forceRefresh replaces
            // stale data.
            _workspaces[tenancyId] = workspaces;

            return workspaces;
        }

        public async Task<IEnumerable<ProjectDescriptor>> GetProjectsAsync(Guid workspaceId, bool forceRefresh = false)
        {
            if (_projects.ContainsKey(workspaceId) && !forceRefresh)
            {
                return _projects[workspaceId];
            }

            var workspaceEntity = await _nexusCommsService.GetEntityFromIdAsync(workspaceId.ToString());
            // Same two-step pattern as workspaces: workspace entity first, then its project
            // catalog.
            var catalogEntity = await _nexusCommsService.GetEntityFromIdAsync(workspaceEntity.Entity.Workspace.Catalogs.ProjectCatalog.EntityId);
            
            var projects = catalogEntity.Entity.Catalog.Entry
                .Select(e => new ProjectDescriptor(e.Reference.EntityId, e.Name, null, null, null))
                .ToList();

            _projects[workspaceId] = projects;

            return projects;
        }

        public async Task<NexusFolderDescriptor> GetProjectRootFolderAsync(Guid projectId, bool forceRefresh = false)
        {
            if (_projectRootFolders.ContainsKey(projectId) && !forceRefresh)
            {
                return _projectRootFolders[projectId];
            }

            // forceRefresh is passed on, so a forced root-folder lookup also refetches the project
            // entity.
            var project = await GetProjectEntityAsync(projectId, forceRefresh);

            // The root folder is the project's file catalog reference, given a fixed name and
            // description.
            return new NexusFolderDescriptor(project.Catalogs.FileCatalog.EntityId, "Root folder", "Root folder", project.Catalogs.FileCatalog.VersionId, project.Catalogs.FileCatalog.BranchId);
        }

        public async Task<FolderContent> GetFolderContentAsync(Guid folderId, bool forceRefresh = false)
        {
            if (_folderContents.ContainsKey(folderId) && !forceRefresh)
            {
                return _folderContents[folderId];
            }
            
            var response = await _nexusCommsService.GetEntityFromIdAsync(folderId.ToString());
            
            // Null-conditional access gives null when the response has no entity or the entity is
            // not a catalog.
            var catalog = response?.Entity?.Catalog;

            // A missing catalog or reference returns null instead of throwing, so callers must
            // handle a null folder.
            if (catalog == null || response?.Reference == null)
            {
                return null;
            }

            // Entries are mapped lazily and converted only when the folder content is enumerated.
            var entries = catalog.Entry.Select(e => e.ToCatalogEntryDescriptor());

            return new FolderContent(folderId, response.Entity.Metadata.Name, entries);
        }

        public async Task<NexusObjectDescriptorsResponse> DescribeObjectsAsync(IEnumerable<Guid> objectIds)
        {
            var response = new NexusObjectDescriptorsResponse();

            // An empty id list skips the backend call and returns an empty response.
            if (objectIds.Any())
            {
                var entities = await _nexusCommsService.GetEntityInfosFromEntityIdsAsync(objectIds.Select(o => o.ToString()).ToArray());

                foreach (var entity in entities)
                {
                    var descriptor = entity.ToNexusObjectDescriptor();
                    response.AddContent(descriptor);
                }
            }

            return response;
        }

        /// <summary>
        /// Reads the folder's catalog, appends an entry, and republishes the catalog on top of the
        /// version just read.
        /// </summary>
        public async Task<bool> AddToFolderAsync(Guid folderId, Guid entityId, string name)
        {
            var id = folderId.ToString();
            var entityIdString = entityId.ToString();
            var response = await _nexusCommsService.GetEntityFromIdAsync(id);

            if (response?.Entity?.Catalog == null)
            {
                throw new Exception($"Unable to find folder with id {folderId}");
            }

            // Names are compared case-insensitively through ToLower, so adding "plans" to a folder
            // that holds "Plans" throws.
            if (response.Entity.Catalog.Entry.Any(e => e.Name.ToLower() == name.ToLower()))
            {
                throw new Exception("Unable to add child with duplicate name " + name);
            }

            // An entity already present is logged and reported as false without publishing. The
            // name check runs first, so re-adding the same entity under its existing name throws
            // instead of returning false.
            if (response.Entity.Catalog.Entry.Any(e => e.Reference.EntityId == entityIdString))
            {
                _logger?.LogWarning($"Entity {entityId} already exists in folder {folderId}");
                return false;
            }

            response.Entity.Catalog.Entry.Add(new CatalogEntry
                {
                    Reference = new Reference
                    {
                        EntityId = entityIdString,
                    },
                    Name = name,
                }
            );

            var publishRequests = new BulkPublishRequest();
            var publishRequest = new PublishRequest
            {
                Entity = response.Entity,
                Head = response.Reference,
            };

            publishRequests.PublishRequests.Add(publishRequest);

            await _nexusCommsService.PublishEntitiesAsync(publishRequests);

            return true;
        }

        public async Task<bool> CheckObjectPermissionAsync(string objectId, Permission.Types.Privilege privilegeType, string userId = null)
        {
            // A new PermissionsManager is created for each call; nothing is kept between
            // permission checks.
            var permissionsService = new PermissionsManager.PermissionsManager(_authenticationService, _nexusCommsService);

            return await permissionsService.CheckObjectPermissionAsync(objectId, privilegeType, userId);
        }

        public async Task<Dictionary<string, bool>> CheckObjectsPermissionsAsync(string[] objectIds, Permission.Types.Privilege privilegeType, string userId = null)
        {
            var permissionsService = new PermissionsManager.PermissionsManager(_authenticationService, _nexusCommsService);

            return await permissionsService.CheckObjectsPermissionsAsync(objectIds, privilegeType, userId);
        }

        public async Task<Dictionary<string, PermissionsManager.PermissionsManager.PermissionResult>> CheckObjectsPermissionsAsync(
            string[] objectIds, Permission.Types.Privilege[] privilegeTypes, string userId = null, CancellationToken cancellationToken = default)
        {
            var permissionsService = new PermissionsManager.PermissionsManager(_authenticationService, _nexusCommsService);

            return await permissionsService.CheckObjectsPermissionsAsync(objectIds, privilegeTypes, userId, cancellationToken);
        }

        public async Task<Dictionary<string, PermissionsManager.PermissionsManager.PermissionResult>> GetObjectsPermissionsAsync(string[] objectIds, string userId = null)
        {
            var permissionsService = new PermissionsManager.PermissionsManager(_authenticationService, _nexusCommsService);

            return await permissionsService.GetObjectsPermissionsAsync(objectIds, userId);
        }

        #endregion

        /// <summary>
        /// Cached per project id; forceRefresh refetches and overwrites the stored payload.
        /// </summary>
        private async Task<Project> GetProjectEntityAsync(Guid projectId, bool forceRefresh = false)
        {
            if (_projectEntities.ContainsKey(projectId) && !forceRefresh)
            {
                return _projectEntities[projectId];
            }

            var response = await _nexusCommsService.GetEntityFromIdAsync(projectId.ToString());

            _projectEntities[projectId] = response.Entity.Project;

            // Reads back through the dictionary, returning the value just stored.
            return _projectEntities[projectId];
        }
        
        public void Dispose()
        {
            // Delegates to Stop, which blocks synchronously on the semaphore.
            Stop();
        }

        private async Task SetSessionAsync(SessionParams sessionParams)
        {
            // A null or uninitialised session clears all three descriptors and reports the change.
            if (sessionParams == null || !sessionParams.IsInitialised)
            {
                Tenancy = null;
                Workspace = null;
                Project = null;
                FireNexusChangedEvent();
                return;
            }

            // When the reconnect fails, the descriptors keep their previous values and only a
            // status event is raised.
            var refreshed = await RefreshGrpcConnectionAsync(sessionParams, Language);

            if (!refreshed)
            {
                FireNexusChangedEvent();
                return;
            }

            // One request covers all three ids; results are matched below by entity type, not by
            // position.
            var references = (await _nexusCommsService.GetEntityInfosFromEntityIdsAsync(
                new[]
                {
                    sessionParams.SiteId,
                    sessionParams.ProjectId,
                    sessionParams.WorkspaceId,
                }
            )).ToList();

            var siteInfo = references.FirstOrDefault(x => x.Info.Type == EntityInfo.Types.Type.Site);
            var workspaceInfo = references.FirstOrDefault(x => x.Info.Type == EntityInfo.Types.Type.Workspace);
            var projectInfo = references.FirstOrDefault(x => x.Info.Type == EntityInfo.Types.Type.Project);
            // The site info is required: if it is missing, siteInfo is null and this line throws,
            // while missing workspace or project infos only leave name and description null.
            var tenancyId = Guid.Parse(siteInfo.Reference.EntityId);

            Tenancy = new TenancyDescriptor(tenancyId, siteInfo.Metadata.Name, siteInfo.Metadata.Description);
            Workspace = new WorkspaceDescriptor(sessionParams.WorkspaceId, workspaceInfo?.Metadata.Name, workspaceInfo?.Metadata.Description);
            Project = new ProjectDescriptor(sessionParams.ProjectId, projectInfo?.Metadata.Name, projectInfo?.Metadata.Description);
            
            FireNexusChangedEvent();
        }

        /// <summary>
        /// As an async void handler, any exception would escape to the event source, so everything
        /// is caught and logged. It acts only on authentication: it refreshes applet URLs, and
        /// reapplies the session when comms are not connected.
        /// </summary>
        private async void HandleAuthorisationStatusChangedAsync(object sender, AuthenticationStatusChangedEventArgs e)
        {
            try
            {
                if (e.AuthenticationStatus.IsAuthenticated)
                {
                    await _sessionService.RefreshAppletsUrlsAsync(false);

                    if (!_nexusCommsService.Connected)
                    {
                        await SetSessionAsync(_sessionService.SessionParams);
                    }
                }
            }
            catch (Exception exception)
            {
                _logger?.LogError(exception, "Error handling authentication status changed event");
            }
        }

        private async void HandleSessionChangedAsync(object sender, NexusSessionChangedEventArgs sessionEvent)
        {
            try
            {
                // Each session change runs the full reconnect and descriptor rebuild in
                // SetSessionAsync.
                await SetSessionAsync(sessionEvent.Session);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error handling session changed event");
            }
        }

        private void HandleEntityLinkStatusChangedAsync(object sender, EntityLinkStatusChangedEventArgs e)
        {
            // Forwards the link event args unchanged to SynchronisedEntriesChanged subscribers.
            OnNexusEntitiesChanged(e);
        }

        private void OnNexusStatusChanged(NexusStatusChangedEventArgs e)
        {
            IntegrationStatusChanged?.Invoke(this, e);
        }

        private void OnNexusEntitiesChanged(EventArgs e)
        {
            SynchronisedEntriesChanged?.Invoke(this, e);
        }

        private void FireNexusChangedEvent()
        {
            // The status is captured at the moment the event is raised.
            var e = new NexusStatusChangedEventArgs(GetStatus());
            OnNexusStatusChanged(e);
        }

        /// <summary>
        /// Recreates the backend GRPC connection
        /// </summary>
        private async Task<bool> RefreshGrpcConnectionAsync(SessionParams sessionParams, Language language)
        {
            // The disconnect always runs, so a failed readiness check still leaves comms
            // disconnected; for example, an unauthenticated user gets a disconnect and a false
            // result.
            await _nexusCommsService.DisconnectAsync(false);

            var connected = false;

            if (ReadyForUse())
            {
                (connected, _) = await _nexusCommsService.Connect(sessionParams, language);
            }

            return connected;
        }

        private bool ReadyForUse()
        {
            // Both authentication and an initialised session are needed before connecting.
            return _authenticationService.AuthenticationStatus.IsAuthenticated && _sessionService.IsInitialised;
        }

        /// <summary>
        /// Each subscription is guarded by its stored handler, so repeated calls add nothing; the
        /// link subscription exists only when a link service was supplied.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (_authenticationEventHandler == null)
            {
                _authenticationEventHandler = HandleAuthorisationStatusChangedAsync;
                _authenticationService.AuthenticationStatusChanged += _authenticationEventHandler;
            }

            if (_sessionChangedHandler == null)
            {
                _sessionChangedHandler = HandleSessionChangedAsync;
                _sessionService.SessionChanged += _sessionChangedHandler;
            }

            if (_entityLinkService != null && _entityLinkStatusChangedHandler == null)
            {
                _entityLinkStatusChangedHandler = HandleEntityLinkStatusChangedAsync;
                _entityLinkService.EntityLinkChanged += _entityLinkStatusChangedHandler;
            }
        }

        private void UnsubscribeFromEvents()
        {
            // Each removal is guarded so that a handler never added is not removed, and the field
            // is reset so a later start subscribes again.
            if (_authenticationService != null && _authenticationEventHandler != null)
            {
                _authenticationService.AuthenticationStatusChanged -= _authenticationEventHandler;
                _authenticationEventHandler = null;
            }

            if (_sessionService != null && _sessionChangedHandler != null)
            {
                _sessionService.SessionChanged -= _sessionChangedHandler;
                _sessionChangedHandler = null;
            }

            if (_entityLinkService != null && _entityLinkStatusChangedHandler != null)
            {
                _entityLinkService.EntityLinkChanged -= _entityLinkStatusChangedHandler;
                _entityLinkStatusChangedHandler = null;
            }
        }

        private void Stop()
        {
            // Same double-checked pattern as StartAsync, but with a blocking Wait because Dispose
            // is synchronous.
            if (!_isStarted)
            {
                return;
            }

            try
            {
                _semaphore.Wait();

                if (!_isStarted)
                {
                    return;
                }

                _logger?.LogInformation("Stopping BrabeNix Service");

                // The flag is cleared before the event, so listeners see the service as stopped;
                // comms are then disposed and the handlers removed.
                _isStarted = false;
                FireNexusChangedEvent();

                _nexusCommsService?.Dispose();
                UnsubscribeFromEvents();

                _logger?.LogInformation("BrabeNix Service Stopped");
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
