/*
 * Exposes the program's hub services to a scripted client through COM. Requests arrive as strings
 * and are parsed with Parser, a message parser or Newtonsoft. They are handed to the
 * authentication, session, key-value, project content, stage and licence services and answered as
 * JSON strings, mostly written by Formatter. Formatter and Parser share a type registry built from
 * the protobuf message types the assembly exports. Staging, updating and dropping stage entries
 * also emit events, which are formatted and passed to the callback stored by SetEventInvoker;
 * events raised before that callback is set are built and then discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Js;
using Hub.Api.Mm.V1.Publish;
using Microsoft.Extensions.Logging;
using BrabeNix.Authentication;
using BrabeNix.ClientAppInfo;
using BrabeNix.KeyValueStorage;
using BrabeNix.Licensing;
using BrabeNix.NexusSession;
using BrabeNix.EntityLinks;
using BrabeNix.ProjectContent;
using BrabeNix.Stage;
using Event = Hub.Api.Mm.V1.Js.Events.Event;

namespace BrabeNix.DataHubHost
{
    /// <summary>
    /// AutoDual generates a class interface for COM, so COM clients can call the public members
    /// both early bound and late bound.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]

    public class DataHubHost : IDataHubHost
    {
        private readonly ILogger _logger;
        private readonly IAuthenticationService _authenticationService;
        private readonly ISessionService _sessionService;
        private readonly IKeyValueStorageService _keyValueStorageService;
        private readonly IProjectContentService _projectContentService;
        private readonly IClientAppInfoService _clientAppInfoService;
        private readonly ILicenceSessionService _licenceSessionService;
        private readonly IStageService _stageService;

        // Needed for event invoker
        Func<string, Task> _onEvent;

        /// <summary>
        /// Returns the text of the embedded datahubShim.js resource. Manifest resource names carry
        /// a namespace prefix, so the lookup matches on the end of the name and ignores case. The
        /// first match wins, and no match throws InvalidOperationException.
        /// </summary>
        public async Task<string> GetJavascriptShim()
        {
            const string filename = "datahubShim.js";

            var assembly = this.GetType().Assembly;
            var item = assembly.GetManifestResourceNames().FirstOrDefault(f => f.EndsWith(filename, StringComparison.OrdinalIgnoreCase));
            if (item is null)
                throw new InvalidOperationException("Unable to load " + filename);

            using (var stream = assembly.GetManifestResourceStream(item))
            using (var reader = new System.IO.StreamReader(stream))
                return await reader.ReadToEndAsync();
        }

        /// <summary>
        /// The client app info and licence services may be left null, because the methods that use
        /// them check first and answer with null or a reject. A null logger turns off all logging,
        /// since every log call uses ?. on it.
        /// </summary>
        public DataHubHost(
            IAuthenticationService authenticationService,
            ISessionService sessionService,
            IKeyValueStorageService keyValueStorageService,
            IProjectContentService projectContentService,
            IClientAppInfoService clientAppInfoService = null,
            ILicenceSessionService licenceSessionService = null,
            ILogger logger = null,
            IStageService stageService = null)
        {
            _logger = logger;
            _authenticationService = authenticationService;
            _sessionService = sessionService;
            // The true argument makes Formatter write fields even when they hold default values.
            // Both Formatter and Parser resolve Any-packed messages through the registry, and
            // GetRegistry runs once for each of them.
            Formatter = new JsonFormatter(new JsonFormatter.Settings(true, GetRegistry()));
            // The parser rejects JSON nested more than 10 levels deep.
            Parser = new JsonParser(new JsonParser.Settings(10, GetRegistry()));

            _keyValueStorageService = keyValueStorageService;
            _projectContentService = projectContentService;
            _clientAppInfoService = clientAppInfoService;
            _licenceSessionService = licenceSessionService;
            _stageService = stageService;
        }

        public JsonFormatter Formatter { get; }
        public JsonParser Parser { get; }

        public event Action<AppletClosedArgs> AppletClosed;

        /// <summary>
        /// Optional predicate read by ShouldShowEntityAsync; when it is null, every entity is
        /// shown.
        /// </summary>
        public Func<Entity, Task<bool>> FilterEntitiesFunc { get; set; }

        /// <summary>
        /// The handler stored here is the only way stage events leave this host; until it is set,
        /// SendEventAsync formats each event and drops it.
        /// </summary>
        public void SetEventInvoker(Func<string, Task> handler)
        {
            _onEvent = handler;
        }

        public async Task SetAuthenticationTokenAsync(string authToken)
        {
            // Nothing is stored here; tokens come from the authentication service in
            // GetAccessTokenAsync.
            _logger?.LogInformation("Ignoring call to SetAuthenticationTokenAsync");
        }

        public async Task DefineSessionAsync(string sessionParamsJson)
        {
            try
            {
                _logger?.LogInformation($"Session params set: {sessionParamsJson ?? "Null"}");

                // Null, empty or whitespace input passes null to SetSessionParams. Malformed JSON
                // throws from DeserializeObject, and the catch rethrows it to the caller.
                var json = string.IsNullOrWhiteSpace(sessionParamsJson)
                    ? null
                    : Newtonsoft.Json.JsonConvert.DeserializeObject<SessionParamJson>(sessionParamsJson);   

                // Missing keys become empty strings in ToSessionParams.
                var sp = json?.ToSessionParams();
                _sessionService.SetSessionParams(sp);            

            }
            catch (Exception e)
            {
                throw;
            }
        }

        public async Task<string> GetDefinedSessionAsync()
        {
            // Goes through SessionParamJson so the reply uses the same snake_case keys that
            // DefineSessionAsync accepts, for example connection_point and site_id.
            var session = Newtonsoft.Json.JsonConvert.SerializeObject(SessionParamJson.FromSessionParams(_sessionService.SessionParams));
            _logger?.LogInformation("Session params retrieved");
            return session;
        }

        public async Task<Dictionary<string, string>> ListWebAppletsAsync()
        {
            return _sessionService.GetAppletsDictionary();
        }

        public async Task CloseWebAppAsync(bool success)
        {
            _logger?.LogInformation($"Closing current web applet");
            // Raises AppletClosed synchronously with the success flag and a null second argument;
            // with no subscribers nothing happens.
            AppletClosed?.Invoke(new AppletClosedArgs(success, null));
        }

        public async Task<string> GetClientAppInfoAsync()
        {
            // With no client app info service, or when the service returns null, the reply is null
            // rather than a JSON message.
            var clientInfo = _clientAppInfoService != null ? await _clientAppInfoService?.GetClientAppInfoAsync() : null;
            if (clientInfo == null) return null;

            var msgInfo =
                new GetClientAppInfoResolve.Types.Version()
                {
                    MajorVersion = clientInfo.Version.MajorVersion,
                    MinorVersion = clientInfo.Version.MinorVersion,
                    Build = clientInfo.Version.Build,
                    ServicePack = clientInfo.Version.ServicePack,
                };
            // Viewer is always reported as false.
            var msgInfoResolve =
                new GetClientAppInfoResolve()
                {
                    ProductId = clientInfo.ProductId,
                    ProductName = clientInfo.ProductName,
                    Version = msgInfo,
                    MarketVersion = clientInfo.MarketVersion,
                    BuildTag = clientInfo.BuildTag,
                    LicenceId = clientInfo.LicenceId,
                    Viewer = false,
                };
            // Default values are written, so version parts that are zero still appear in the JSON.
            var infoString = Formatter.Format(msgInfoResolve);
            return infoString;
        }

        public async Task<string> GetLicenceSessionIdAsync()
        {
            string sessionId;

            try
            {
                // There are three outcomes. A lookup exception gives a reject that carries the
                // exception message. A null or blank id, which includes the case of no licence
                // service, gives the shared generic reject. Any other id gives a resolve that
                // holds it.
                sessionId = _licenceSessionService != null
                    ? await _licenceSessionService.GetLicenceSessionIdAsync()
                    : null;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Cloud licensing session lookup failed");

                return Formatter.Format(new GetLicenceSessionIdReject
                {
                    ExceptionInformation = new Hub.Api.Mm.V1.Js.Exception.ExceptionInformation()
                    {
                        ExceptionInternal = new Hub.Api.Mm.V1.Js.Exception.ExceptionInfoInternal()
                        {
                            What = "Licence session lookup failed",
                            Description = e.Message
                        }
                    }
                });
            }

            if (string.IsNullOrWhiteSpace(sessionId))
            {
                _logger?.LogInformation("No cloud licensing session to report");
                return Formatter.Format(NoLicenceSessionReject);
            }

            return Formatter.Format(new GetLicenceSessionIdResolve()
            {
                SessionId = sessionId
            });
        }

        /// <summary>
        /// Shared by all instances; the code here only passes it to Format and never changes it.
        /// </summary>
        private static readonly GetLicenceSessionIdReject NoLicenceSessionReject =
            new GetLicenceSessionIdReject
            {
                ExceptionInformation = new Hub.Api.Mm.V1.Js.Exception.ExceptionInformation()
                {
                    ExceptionGeneric = new Hub.Api.Mm.V1.Js.Exception.ExceptionInfoGeneric { What = "No cloud licensing session" }
                }
            };

        public async Task StoreKeyValueAsync(string key, string value)
        {
            await _keyValueStorageService.StoreKeyValueAsync(key, value);
        }

        public async Task<string> GetKeyValueAsync(string key)
        {
            return await _keyValueStorageService.GetKeyValueAsync(key);
        }

        /// <summary>
        /// Joins each listed entry with the tracked and current reference maps, which are keyed by
        /// project path and fetched once per call. An entry that is missing from a map gets a null
        /// reference, because TryGetValue sets the out value to default.
        /// </summary>
        private async Task<List<Hub.Api.Mm.V1.Js.Project.ProjectEntry>> GetProjectEntriesAsync(string projectPath)
        {
            var resultList = new List<Hub.Api.Mm.V1.Js.Project.ProjectEntry>();

            var entries = await _projectContentService.GetProjectEntriesAsync(projectPath);

            var folderTrackedRefs = await _projectContentService.GetEntriesTrackedReferencesAsync();
            var folderCurrentRefs = await _projectContentService.GetEntriesCurrentReferencesAsync();

            foreach (var entry in entries)
            {
                folderTrackedRefs.TryGetValue(entry.ProjectPath, out Reference trackedReference);
                folderCurrentRefs.TryGetValue(entry.ProjectPath, out Reference currentReference);

                // Entry types other than File and Folder map to Unknown. The current reference
                // becomes EntityReference and the tracked one becomes RequestedReference.
                // UtcDateTime is used because Timestamp.FromDateTime rejects a DateTime whose Kind
                // is not Utc.
                resultList.Add(new Hub.Api.Mm.V1.Js.Project.ProjectEntry()
                {
                    Name = entry.Name,
                    Type = entry.EntryType == ObjectType.File ? Hub.Api.Mm.V1.Js.Project.ProjectEntry.Types.Type.File :
                        entry.EntryType == ObjectType.Folder ? Hub.Api.Mm.V1.Js.Project.ProjectEntry.Types.Type.Folder :
                        Hub.Api.Mm.V1.Js.Project.ProjectEntry.Types.Type.Unknown,
                    EntityInfo = new Hub.Api.Mm.V1.Js.Project.ProjectEntityInfo()
                    {
                        EntityReference = currentReference,
                        RequestedReference = trackedReference
                    },
                    LastWriteTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(
                        entry.ObjectInfo.LastModified.UtcDateTime),
                    OnDiskSize = entry.ObjectInfo.Size
                });
            }

            return resultList;
        }

        public async Task<string> ListProjectDirectoryAsync(string projectPath)
        {
            _logger?.LogInformation($"Listing Project Directory");

            // Root echoes the requested path, and the list keeps the order the service returned.
            var resultList = new Hub.Api.Mm.V1.Js.Project.ProjectEntries()
            {
                Root = projectPath
            };

            var projectEntries = await GetProjectEntriesAsync(projectPath);

            foreach (var li in projectEntries)
            {
                _logger?.LogInformation("Project item: {FileName}", li.Name);
                resultList.List.Add(li);
            }

            return Formatter.Format(resultList);
        }

        public async Task<string> CheckModificationAsync(string projectPath)
        {
            var status = await _projectContentService.GetModificationStatusAsync(projectPath);
            // The anonymous object makes Newtonsoft wrap the result as an object with a single
            // status key.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new { status });
        }

        public async Task<string> CheckUpdateAsync(string projectPath)
        {
            var status = await _projectContentService.GetUpdateStatusAsync(projectPath);
            // Same wrapping as CheckModificationAsync, here for the update status.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new { status });
        }

        public async Task<bool> CheckStageStatusAsync()
        {
            return false;
        }

        public async Task<string> ListStageAsync()
        {
            var stageContent = new Hub.Api.Mm.V1.Js.Stage.StageContent();

            _logger?.LogInformation($"Listing Stage");

            // Entries are handled one at a time, each awaiting its own original-entity lookup, so
            // the output keeps the staged order.
            foreach (var item in await _projectContentService.GetStagedEntriesAsync())
            {
                Google.Protobuf.WellKnownTypes.Timestamp lastWriteTime =
                    Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(item.ObjectInfo.LastModified.UtcDateTime);

                var originalEntity = await _projectContentService.GetOriginalEntityAsync(item.ProjectPath);

                // Id carries the stage index, which is the same number that StageEntityAsync
                // returns and the stage events report. Head is the entry's remote reference and
                // PublishedReference its local one.
                var stagedEntity = new Hub.Api.Mm.V1.Js.Stage.StagedEntity()
                {
                    Head = item.RemoteReference,
                    FsPath = item.ProjectPath,
                    Id = (ulong)item.Index,
                    OriginalEntity = originalEntity,
                    ModifiedEntity = item.EntryData,
                    PublishedReference = item.LocalReference,
                };
                // The stage entry holds at most one parent index, so Parents gets no more than one
                // item here.
                if (item.ParentIndex.HasValue) stagedEntity.Parents.Add(new Hub.Api.Mm.V1.Js.Stage.ParentInfo()
                {
                    Id = (ulong)item.ParentIndex.Value
                });
                // Only files get a blob record; folders and other object types list none.
                if (item.ObjectInfo.ObjectType == ObjectType.File) stagedEntity.Blobs.Add(new Hub.Api.Mm.V1.Js.Stage.BlobInfo()
                {
                    Path = item.ProjectPath,
                    FileSize = item.ObjectInfo.Size,
                    LastWriteTime = lastWriteTime
                });

                stageContent.StagedEntities.Add(stagedEntity);
            }

            // Formatter emits one JSON object, so plain concatenation produces {"stageContent":
            // {...}} without a second serializer pass.
            var result = "{ \"stageContent\": " + Formatter.Format(stageContent) + " }";
            return result;
        }

        public async Task UpdateStagedEntityAsync(int id, string entityJson)
        {
            _logger?.LogInformation("Updating Staged Item {Id} with data: {StageData}", id, entityJson);

            try
            {
                // Parse and service failures are logged and not rethrown, so the task completes
                // normally either way. The updated event goes out only after the entry was stored.
                var entity = Parser.Parse<Hub.Api.Mm.V1.Publish.Entity>(entityJson);
                await _projectContentService.SetStagedEntryAsync(id, entity);
                await SendStageEntityUpdatedEventAsync(id);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error updating staged entity");
            }
        }

        public async Task<bool> PublishStageAsync()
        {
            _logger?.LogInformation($"Publishing stage items");
            // Exceptions from the publish propagate to the caller, so true only means the call
            // returned normally.
            await _projectContentService.PublishStageAsync();
            return true;
        }

        public async Task DropStageAsync()
        {
            _logger?.LogInformation($"Drop Stage");
            await _projectContentService.DropStageAsync();
            // The disposed event is sent only after the drop has completed.
            await SendStageEntityDisposedEventAsync();
        }

        public async Task StageProjectEntryAsync(string projectPath)
        {
            _logger?.LogInformation($"Stage Project File");
            // The index returned by staging becomes the EntityId of the added event, which matches
            // the Id that ListStageAsync reports.
            var entityIndex = await _projectContentService.StageProjectEntryAsync(projectPath);
            await SendStageEntityAddedEventAsync(entityIndex);
        }

        public async Task AssociateEntityAsync(string referenceJson, string projectPath)
        {
            _logger?.LogInformation("Pulling Entity: {EntityReference}", referenceJson);
            // Parsed with the message's own default parser, not with Parser and its type registry.
            var reference = Reference.Parser.ParseJson(referenceJson);
            await _projectContentService.AssociateEntityAsync(projectPath, reference);
        }

        public async Task UpdateProjectEntryAsync(string projectPath)
        {
            _logger?.LogInformation($"Update Project Entry");
            await _projectContentService.RequestUpdateAsync(projectPath);
        }

        public async Task RefreshProjectEntryAsync(string projectPath)
        {
            _logger?.LogInformation($"Refresh Project Entry");
            await _projectContentService.RequestRefreshAsync(projectPath);
        }

        public async Task<string> ListAllDatahubEntriesAsync()
        {
            var lstDatahubEntries = new Hub.Api.Mm.V1.Js.Project.DatahubEntries();
            _logger?.LogInformation($"List Datahub Entries");
            return Formatter.Format(lstDatahubEntries);
        }

        public async Task DetachDatahubEntityAsync(string projectPath)
        {
            _logger?.LogInformation($"Detach Datahub Entry");
            await _projectContentService.RemoveLinkAsync(projectPath);
        }

        private async Task SendStageEntityAddedEventAsync(long entityIndex)
        {
            var eventData = new Event
            {
                StageEntityAdded = new Hub.Api.Mm.V1.Js.Events.StageEntityAdded { EntityId = (ulong)entityIndex }
            };
            await SendEventAsync(eventData);
        }

        private async Task SendStageEntityUpdatedEventAsync(long entityIndex)
        {
            var eventData = new Event
            {
                StagedEntityUpdated = new Hub.Api.Mm.V1.Js.Events.StagedEntityUpdated { EntityId = (ulong)entityIndex }
            };
            await SendEventAsync(eventData);
        }

        private async Task SendStageEntityDisposedEventAsync()
        {
            var eventData = new Event { StageDisposed = new Hub.Api.Mm.V1.Js.Events.StageDisposed() };
            await SendEventAsync(eventData);
        }

        /// <summary>
        /// Every event is formatted first; the message reaches the caller only when an invoker is
        /// set.
        /// </summary>
        private async Task SendEventAsync(Event eventData)
        {
            var message = Formatter.Format(eventData);
            if (_onEvent != null)
                await _onEvent(message);
        }

        /// <summary>
        /// Collects the static Descriptor of every exported IMessage type in the assembly of this
        /// object's runtime type. A type without a public static Descriptor yields null, and OfType
        /// removes it.
        /// </summary>
        private TypeRegistry GetRegistry()
        {
            Google.Protobuf.Reflection.MessageDescriptor[] messageTypes = GetType().Assembly.GetExportedTypes()
                .Where(t => typeof(IMessage).IsAssignableFrom(t))
                .Select(t => t.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)?.GetValue(null))
                .OfType<Google.Protobuf.Reflection.MessageDescriptor>().ToArray();
            return TypeRegistry.FromMessages(messageTypes);
        }

        public async Task EnableWindows10DarkTitleBarAsync()
        {
        }

        public async Task<string> GetAccessTokenAsync(string options)
        {
            // The options argument is not read, and true is always passed to the service. The
            // token string is then wrapped as {"accessToken": token}.
            var tokenInfo = await _authenticationService.GetAccessTokenAsync(true);
            var token = Newtonsoft.Json.JsonConvert.SerializeObject(new AccessTokenJson()
            {
                accessToken = tokenInfo,
            });
            return token;
        }

        public async Task<FormsCommandInfo> GetFormsCommandInfoAsync(string cmdId)
        {
            return null;
        }

        public async Task<string> GetSVGIconAsync(string iconId, string style)
        {
            return null;
        }

        public async Task QuickPublishAsync(string[] filepaths)
        {
            return;
        }

        public async Task<bool> ShouldShowEntityAsync(string entityJson)
        {
            if (FilterEntitiesFunc == null)
                return true;

            // Parsed with the message's default parser, not with Parser and its registry; the
            // filter's result decides.
            var entity = Entity.Parser.ParseJson(entityJson);
#pragma warning disable 8629
            return (bool)(await FilterEntitiesFunc?.Invoke(entity));
#pragma warning restore 8629
        }

        /// <summary>
        /// Stages a hub entity that is not a project entry: the head and original entity it was
        /// read at, and the entity to publish. Returns the stage id ListStageAsync reports.
        /// </summary>
        public async Task<int> StageEntityAsync(string headJson, string entityJson, string updatedEntityJson)
        {
            _logger?.LogInformation("Staging Entity: {EntityReference}", headJson);
            // The head reference is parsed with the message's default parser, while both entities
            // use Parser and its registry.
            var head = Reference.Parser.ParseJson(headJson);
            var entity = Parser.Parse<Entity>(entityJson);
            // Pairs the head reference with the entity as it was read to derive the version info,
            // whose name labels the link.
            var versionInfo = new ReferencedEntity { Reference = head, Entity = entity }.ToVersionInfo();
            // The link is built from the head's entity, version and branch ids.
            var entityLink = new EntityLink(versionInfo.Name, versionInfo, head.EntityId, head.VersionId, head.BranchId);
            entityLink.SetProjectEntryObjectInfo(versionInfo);
            // The entity parsed from updatedEntityJson is staged as the modified data, while
            // entityJson only feeds the link's version info.
            var stagedEntry = _stageService.StageEntry(entityLink, null, Parser.Parse<Entity>(updatedEntityJson));
            await SendStageEntityAddedEventAsync(stagedEntry.Index);
            // The long stage index is narrowed to int for the reply.
            return (int)stagedEntry.Index;
        }

        /// <summary>
        /// The stage keeps one parent per entity and no updater type, so the type is only logged.
        /// </summary>
        public async Task SetStagedEntityParentAsync(int entityId, int parentEntityId, string referenceUpdaterType)
        {
            _logger?.LogInformation("Setting parent {ParentId} ({Updater}) of staged item {Id}", parentEntityId, referenceUpdaterType, entityId);
            // First throws InvalidOperationException when no staged entry has this index. For a
            // match, the parent is replaced rather than added, which is why ListStageAsync never
            // shows more than one parent.
            _stageService.GetStagedEntries().First(o => o.Index == entityId).ParentIndex = parentEntityId;
            await SendStageEntityUpdatedEventAsync(entityId);
        }

        public async Task SetStagedEntityTopLevelReferenceUpdaterAsync(int entityId, string referenceUpdaterType)
        {
            _logger?.LogInformation("Setting top level reference updater {Updater} of staged item {Id}", referenceUpdaterType, entityId);
            // Nothing is stored here: the updater type is only logged, and listeners are told that
            // the entry changed.
            await SendStageEntityUpdatedEventAsync(entityId);
        }
    }
}
