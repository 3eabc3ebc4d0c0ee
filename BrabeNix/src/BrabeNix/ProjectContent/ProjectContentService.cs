/*
 * Links project paths to remote entities, tracks local and remote version status for each link,
 * and stages and publishes local content. Pulling starts from one entity link and walks the remote
 * catalog breadth-first. Each round fetches entities in bulk, records their version info, passes
 * non-folder entities to a content service, and queues catalog children as new links under the
 * parent's path. Staging walks local folders the same way, one level at a time, and then fills
 * each staged entry with data. Publishing sends every staged entry in one bulk request and writes
 * the returned references back to the links.
 */
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Catalog;
using Hub.Api.Mm.V1.Publish;
using Microsoft.Extensions.Logging;
using BrabeNix.CheckOuts;
using BrabeNix.EntityLinks;
using BrabeNix.EntryService;
using BrabeNix.NexusBackendComms;
using BrabeNix.Stage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;


namespace BrabeNix.ProjectContent
{
	public class ProjectContentService : IProjectContentService
	{
		private readonly IEntityLinkService _entityLinkService;
		private readonly IEnumerable<IEntryService> _listingEntryServices;
		private readonly IEnumerable<IContentEntryService> _contentEntryServices;
		private readonly INexusCommsService _nexusCommsService;
		private readonly IStageService _stageService;
		private readonly ICheckOutService _checkOutService;
		private readonly ILogger _logger;

		public ProjectContentService(
			IEntityLinkService entityLinkService,
			IEnumerable<IEntryService> entryServices,
			INexusCommsService nexusCommsService,
			IStageService stageService,
			ICheckOutService checkOutService,
			ILogger logger = null)
		{
			this._entityLinkService = entityLinkService;
			// Content services are the subset of entry services that implement
			// IContentEntryService, kept in registration order. GetContentEntryServiceAsync probes
			// them in that order.
			_contentEntryServices =
				entryServices
				.Select(o => o as IContentEntryService)
				.Where(o => o != null)
				.ToList();
			// Listing services hold every entry service, content services included.
			// RefreshLocalStatusAsync filters them down to the non-content ones when checking
			// folders.
			_listingEntryServices = entryServices.ToList();
			_nexusCommsService = nexusCommsService;
			_checkOutService = checkOutService;
			_stageService = stageService;
			_logger = logger;
		}

		public async Task AssociateEntityAsync(string projectPath, Reference reference)
		{
			// If a link already exists at projectPath, it is returned unchanged. The pull then
			// follows that link's TrackedReference rather than the reference passed in.
			var entityLink = await AddEntityLinkAsync(projectPath, reference);
			await PullEntityLinkTreeAsync(entityLink, entityLink.TrackedReference);
		}

		public async Task RemoveLinkAsync(string projectPath)
		{
			await _entityLinkService.RemoveAsync(projectPath);
		}

		public async Task RequestUpdateAsync(string projectPath)
		{
			var entityLink = _entityLinkService.GetEntityLink(projectPath);
			// An update pulls the tracked reference, while RequestRefreshAsync pulls the common
			// reference instead.
			await PullEntityLinkTreeAsync(entityLink, entityLink.TrackedReference);
		}

		public async Task RequestRefreshAsync(string projectPath)
		{
			var entityLink = _entityLinkService.GetEntityLink(projectPath);
			await PullEntityLinkTreeAsync(entityLink, entityLink.CommonReference);
		}

		public async Task<bool> RefreshStatusAsync()
		{
			// Local status is refreshed first, and the returned bool reflects only the remote
			// refresh.
			await RefreshLocalStatusAsync();
			return await RefreshRemoteStatusAsync();
		}

		private async Task<bool> RefreshRemoteStatusAsync()
		{
			bool refreshedStatus = false;
			try
			{
				// ToDictionary throws if two links share an EntityId. Because it runs inside the
				// try, that case is logged and the method returns false.
				var entitiesToRefresh = _entityLinkService.GetEntityLinks()
					.Where(o => o.ShouldRefreshRemote())
					.ToDictionary(o => o.EntityId);
				// Every queried id starts in this set, and each id the remote returns is removed
				// from it. For example, if links a, b and c are queried and only a and c come
				// back, b is marked as not existing remotely.
				var entityIdsNotFoundInRemote = new HashSet<string>(entitiesToRefresh.Keys.ToArray());
				var referencedEntityInfos = await _nexusCommsService.GetEntityInfosFromEntityIdsAsync(entitiesToRefresh.Keys.ToArray());
				foreach (var referencedEntityInfo in referencedEntityInfos)
				{
					if (entitiesToRefresh.TryGetValue(referencedEntityInfo.Reference.EntityId, out EntityLink existingEntityLink))
					{
						entityIdsNotFoundInRemote.Remove(referencedEntityInfo.Reference.EntityId);
						_entityLinkService.SetRemoteVersionInfo(existingEntityLink, referencedEntityInfo.ToVersionInfo());
						// Check-out info is refreshed only for entities the remote actually
						// returned.
						await SetCheckOutInfoAsync(existingEntityLink, referencedEntityInfo.Reference.EntityId);
					}
				}
				foreach (var notFoundEntityId in entityIdsNotFoundInRemote)
				{
					var entityLink = entitiesToRefresh[notFoundEntityId];
					_entityLinkService.SetExistingRemotely(entityLink, false);
				}
				refreshedStatus = true;
			}
			catch (Exception ex)
			{
				_logger?.LogError(ex, "Error refreshing remote status");
				// Any failure, including a failed check-out lookup partway through the loop, is
				// logged and reported as false. Links updated before the failure keep their new
				// values.
				refreshedStatus = false;
			}
			return refreshedStatus;
		}

		public async Task<IEnumerable<ProjectEntry>> GetProjectEntriesAsync(string projectPath)
		{
			List<ProjectEntry> projectEntries = [];
			foreach (var entryService in _listingEntryServices)
			{
				var entries = await entryService.GetEntriesAsync(projectPath);
				// A folder entry is skipped when a folder with the same Name has already been
				// collected, so two services both listing folder "Assets" yield one entry.
				// Non-folder entries are never deduplicated.
				projectEntries.AddRange(entries.Where(o => o.ObjectInfo.ObjectType != ObjectType.Folder || !projectEntries.Any(x => x.Name == o.Name && x.ObjectInfo.ObjectType == ObjectType.Folder)));
			}
			foreach (var projectEntry in projectEntries)
			{
				var _ = _entityLinkService.GetEntityLink(projectEntry.ProjectPath);
			}
			return projectEntries;
		}

		public Task<Dictionary<string, Reference>> GetEntriesTrackedReferencesAsync()
		{
			// Keyed by ProjectPath, so duplicate paths make ToDictionary throw.
			// GetEntriesCurrentReferencesAsync maps to CommonReference in the same way.
			return Task.FromResult(_entityLinkService.GetEntityLinks()
				.ToDictionary(o => o.ProjectPath, o => o.TrackedReference));
		}

		public Task<Dictionary<string, Reference>> GetEntriesCurrentReferencesAsync()
		{
			return Task.FromResult(_entityLinkService.GetEntityLinks()
				.ToDictionary(o => o.ProjectPath, o => o.CommonReference));
		}

		public Task<string> GetModificationStatusAsync(string projectPath)
		{
			string status = "not_linked";
			var entityLink = _entityLinkService.GetEntityLink(projectPath);
			if (entityLink == null)
			{
				return Task.FromResult(status);
			}
			// Only UpToDate, LocallyModified and ExistsLocallyOnly change the result. Any other
			// status keeps "not_linked".
			switch (entityLink.Status)
			{
				case EntityLinkStatus.UpToDate:
					status = "up_to_date";
					break;
				case EntityLinkStatus.LocallyModified:
					// check if file has been staged
					if (_stageService.IsEntryStaged(entityLink.ProjectPath))
					{
						status = "staged_modified";
					}
					else
					{
						status = "modified";
					}
					break;
				case EntityLinkStatus.ExistsLocallyOnly:
					status = "staged";
					break;
			}
			return Task.FromResult(status);
		}

		public Task<string> GetUpdateStatusAsync(string projectPath)
		{
			string status = "not_associated";
			var entityLink = _entityLinkService.GetEntityLink(projectPath);
			if (entityLink == null)
			{
				return Task.FromResult(status);
			}

			// ExistsLocallyOnly and a missing link both give "not_associated". Only
			// RemotelyModified and BothModified report an available update.
			switch (entityLink.Status)
			{
				case EntityLinkStatus.RemotelyModified:
				case EntityLinkStatus.BothModified:
					status = "update_available";
					break;
				case EntityLinkStatus.ExistsLocallyOnly:
					status = "not_associated";
					break;
				case EntityLinkStatus.ExistsRemotelyOnly:
				case EntityLinkStatus.UpToDate:
				case EntityLinkStatus.LocallyModified:
				default:
					status = "up_to_date";
					break;
			}
			return Task.FromResult(status);
		}

		public async Task<Entity> GetOriginalEntityAsync(string projectPath)
		{
			var entityLink = _entityLinkService.GetEntityLink(projectPath);
			// An entity that exists only locally has nothing remote to fetch, so null is returned
			// instead.
			if (entityLink.Status == EntityLinkStatus.ExistsLocallyOnly)
			{
				return null;
			}

			var referencedEntity = await _nexusCommsService.GetEntityFromReferenceAsync(entityLink.TrackedReference);
			return referencedEntity.Entity;
		}

		public async Task<long> StageProjectEntryAsync(string projectPath)
		{
			var contentEntryService = await GetContentEntryServiceAsync(projectPath);
			// When no content service reports the path, it is treated as a folder with size 0 and
			// the current UTC time as its timestamp.
			var projectEntryToStage = contentEntryService != null ?
			 await contentEntryService.GetEntryAsync(projectPath) :
				new ProjectEntry(projectPath, new ObjectInfo(ObjectType.Folder, projectPath.GetNameFromPath(), 0ul, DateTimeOffset.UtcNow, null));
			var entityLink = await GetOrCreateEntityLinkAsync(projectEntryToStage);
			List<StagedEntry> stagedEntries = [];
			Dictionary<StagedEntry, List<EntityLink>> childEntities = [];
			// Initialize with a value with a dummy key (-1).
			var entitiesToStage = new Dictionary<long, List<EntityLink>> { { -1, [entityLink] } };
			// Each pass stages one depth level, with children keyed by their parent's staged
			// Index. For a root folder A staged as index 5 with children b and c, pass one stages
			// A with a null parent. Pass two stages b and c with parent 5, and pass three finds an
			// empty map and stops.
			while (entitiesToStage.Any())
			{
				var nextEntitiesToStage = new Dictionary<long, List<EntityLink>>();
				foreach (var parentId in entitiesToStage.Keys)
				{
					// The -1 key marks the root, which is staged with no parent index.
					var parentIndex = parentId == -1 ? null : (long?)parentId;
					foreach (var entityToStage in entitiesToStage[parentId])
					{
						var stagedEntry = _stageService.StageEntry(entityToStage, parentIndex);
						stagedEntries.Add(stagedEntry);
						if (entityToStage.ObjectType == ObjectType.Folder)
						{
							// Only folders with listed children get entries in nextEntitiesToStage
							// and childEntities. Empty folders get neither, so their catalog stays
							// empty.
							var directoryChildEntries = await GetProjectEntriesAsync(entityToStage.ProjectPath);
							if (directoryChildEntries.Any())
							{
								nextEntitiesToStage[stagedEntry.Index] = [];
								childEntities[stagedEntry] = [];
								foreach (var childEntry in directoryChildEntries)
								{
									var childEntity = await GetOrCreateEntityLinkAsync(childEntry);
									nextEntitiesToStage[stagedEntry.Index].Add(childEntity);
									childEntities[stagedEntry].Add(childEntity);
								}
							}
						}
					}
				}
				entitiesToStage = nextEntitiesToStage;
			}
			// Data is filled in a second phase, after all entries are staged. This lets folder
			// catalogs be built from the child links gathered during the walk.
			foreach (var stagedEntry in stagedEntries)
			{
				Entity entityData = null;
				if (stagedEntry.ObjectInfo.ObjectType == ObjectType.Folder)
				{
					entityData = stagedEntry.ObjectInfo.ToEntity();
					entityData.Catalog = new Catalog();
					if (childEntities.TryGetValue(stagedEntry, out var children))
					{
						entityData.Catalog.Entry.AddRange(children.Select(o => o.ToCatalogEntry()));
					}
				}
				else
				{
					// Single throws unless exactly one content service can handle the entry's
					// object info.
					var service = _contentEntryServices.Single(e => e.CanHandle(stagedEntry.EntityLink.ProjectEntryObjectInfo));
					entityData = await service.GetEntityAsync(stagedEntry.ProjectPath);
				}
				_stageService.UpdateStagedEntryData(stagedEntry, entityData);
			}
			// The root is always staged first, so this returns the root's staged index.
			return stagedEntries.First().Index;
		}

		public Task SetStagedEntryAsync(long id, Entity modifiedEntryData)
		{
			_stageService.UpdateStagedEntryData(id, modifiedEntryData);
			return Task.CompletedTask;
		}

		public Task<IEnumerable<StagedEntry>> GetStagedEntriesAsync()
		{
			return Task.FromResult(_stageService.GetStagedEntries().ToList() as IEnumerable<StagedEntry>);
		}

		public Task DropStageAsync()
		{
			// Staged entries whose link already has a remote VersionId are marked as existing
			// remotely again before the stage is cleared.
			foreach (var stagedEntry in _stageService.GetStagedEntries().Select(o => o.EntityLink)
				.Where(o => !string.IsNullOrEmpty(o.RemoteVersionInfo?.VersionId)))
			{
				_entityLinkService.SetExistingRemotely(stagedEntry, true);
			}
			_stageService.DropStage();
			return Task.CompletedTask;
		}

		public async Task PublishStageAsync()
		{
			try
			{
				var bulkPublishRequest = new BulkPublishRequest();
				var stagedEntries = _stageService.GetStagedEntries().ToList();
				var versionInfos = await GetVersionInfosAsync(stagedEntries.Select(o => o.EntityLink.TrackedReference).ToArray());
				// OrderBy puts false before true, so non-folder entries are pre-published and
				// added to the request before any folder.
				foreach (var stagedEntry in stagedEntries.OrderBy(o => o.ObjectInfo.ObjectType == ObjectType.Folder))
				{
					// Each link gets fresh remote version info from a bulk lookup before its
					// publish request is built.
					if (versionInfos.TryGetValue(stagedEntry.EntityLink.EntityId, out var remoteVersionInfo))
					{
						stagedEntry.EntityLink.SetRemoteVersionInfo(remoteVersionInfo);
					}
					if (stagedEntry.ObjectInfo.ObjectType != ObjectType.Folder)
					{
						var contentService = _contentEntryServices.Single(e => e.CanHandle(stagedEntry.EntityLink.ProjectEntryObjectInfo));
						await contentService.PrePublishEntityAsync(stagedEntry.EntityLink.ProjectPath, stagedEntry.EntryData);
					}
					bulkPublishRequest.PublishRequests.Add(stagedEntry.ToPublishRequest());
				}
				// ToDictionary throws if two staged entries share an EntityId. The catch below
				// then logs and rethrows it, and nothing is sent.
				var entityLinkMap = stagedEntries.ToDictionary(o => o.EntityLink.EntityId, o => o.EntityLink);
				var response = await _nexusCommsService.PublishEntitiesAsync(bulkPublishRequest);
				// References whose EntityId matches no staged link are ignored. Matched links get
				// the returned version as both remote and common version info.
				foreach (var reference in response.References)
				{
					if (entityLinkMap.TryGetValue(reference.EntityId, out var entityLink))
					{
						var refVersionInfo = reference.ToVersionInfo(entityLink.ProjectEntryObjectInfo);
						_entityLinkService.SetRemoteVersionInfo(entityLink, refVersionInfo);
						_entityLinkService.SetCommonVersionInfo(entityLink, refVersionInfo);
					}
				}
			}
			catch (Exception ex)
			{
				_logger?.LogError(ex, "Error publishing stage");
				throw;
			}
		}

		private async Task RefreshLocalStatusAsync()
		{
			foreach (var entityLink in _entityLinkService.GetEntityLinks())
			{
				// A non-folder is marked missing when no content service reports it or its entry
				// has no ObjectInfo.
				if (entityLink.ObjectType != ObjectType.Folder)
				{
					var contentService = await GetContentEntryServiceAsync(entityLink.ProjectPath);
					if (contentService == null)
					{
						_entityLinkService.SetExistingLocally(entityLink, false);
					}
					else
					{
						var projectEntry = await contentService.GetEntryAsync(entityLink.ProjectPath);
						if (projectEntry?.ObjectInfo == null)
						{
							_entityLinkService.SetExistingLocally(entityLink, false);
						}
						else if (projectEntry.ObjectInfo.LastModified > entityLink.CommonVersionInfo?.LastModified)
						{
							_entityLinkService.SetProjectEntryObjectInfo(entityLink, projectEntry.ObjectInfo);
						}
					}
				}
				else
				{
					bool existing = false;
					// A folder counts as existing locally if any non-content listing service
					// reports its path.
					foreach (var entryService in _listingEntryServices.Where(x => !(x is IContentEntryService)))
					{
						if (await entryService.EntryExistsAsync(entityLink.ProjectPath))
						{
							existing = true;
							break;
						}
					}
					_entityLinkService.SetExistingLocally(entityLink, existing);
				}
			}
		}

		private async Task<IContentEntryService> GetContentEntryServiceAsync(string projectPath)
		{
			// Returns the first content service reporting that the entry exists, or null if none
			// does.
			foreach (var contentService in _contentEntryServices)
			{
				if (await contentService.EntryExistsAsync(projectPath))
				{
					return contentService;
				}
			}
			return null;
		}

		private async Task<EntityLink> GetOrCreateEntityLinkAsync(ProjectEntry projectEntry)
		{
			// Links are looked up by project path. A new link is created from the entry's object
			// info only when none exists.
			var entityLink = _entityLinkService.GetEntityLink(projectEntry.ProjectPath);
			if (entityLink == null)
			{
				entityLink = new EntityLink(projectEntry.ProjectPath, projectEntry.ObjectInfo);
				await _entityLinkService.AddEntityLinkAsync(entityLink);
			}
			return entityLink;
		}

		private async Task PullEntityLinkTreeAsync(EntityLink entityLink, Reference referenceToPull)
		{
			var entityPulls = new List<PullEntityRequest>
			{
				new() { EntityLink = entityLink, ReferenceToPull = referenceToPull }
			};

			// The loop ends when a round yields no children, so a tree of depth N takes N+1
			// rounds.
			while (entityPulls?.Any() ?? false)
			{
				var children = await PullEntitiesAsync(entityPulls);
				if (!children.Any())
				{
					break;
				}
				entityPulls = [];
				// Fetch version infos in bulk
				var versionInfos = await GetVersionInfosAsync(children.Select(o => o.Reference).ToArray());
				foreach (var childEntity in children)
				{
					var childEntityLink = await AddEntityLinkAsync(childEntity.ProjectPath, childEntity.Reference, versionInfos);
					entityPulls.Add(new PullEntityRequest() { EntityLink = childEntityLink, ReferenceToPull = childEntity.Reference });
				}
			}
		}

		private async Task<IEnumerable<ChildEntry>> PullEntitiesAsync(List<PullEntityRequest> pullEntityRequests)
		{
			List<ChildEntry> childEntries = [];
			var entityLinks = pullEntityRequests.Select(o => o.EntityLink)
				.ToDictionary(o => o.EntityId, StringComparer.OrdinalIgnoreCase);
			try
			{
				var referencedEntities = await _nexusCommsService.GetEntitiesFromReferencesAsync(pullEntityRequests.Select(o => o.ReferenceToPull).ToArray());
				foreach (var referencedEntity in referencedEntities)
				{
					var entity = referencedEntity.Entity;
					var reference = referencedEntity.Reference;
					// Returned entities that match no requested link are skipped entirely.
					if (entityLinks.TryGetValue(reference.EntityId, out var entityLink))
					{
						var versionInfo = referencedEntity.ToVersionInfo();
						_entityLinkService.SetRemoteVersionInfo(entityLink, versionInfo);
						if (entityLink.ObjectType != ObjectType.Folder)
						{
							// FirstOrDefault tolerates having no handling content service, unlike
							// the Single calls used when staging and publishing.
							var contentService = _contentEntryServices.FirstOrDefault(e => e.CanHandle(versionInfo));
							if (contentService != null)
							{
								await contentService.PostObtainEntityAsync(entityLink.ProjectPath, versionInfo, referencedEntity);
							}
						}
						var entityChildren = await GetEntityChildrenAsync(entity);
						childEntries.AddRange(entityChildren
							.Where(o => !Path.IsPathRooted(o.Item1) && !o.Item1.Split('/', '\\').Contains(".."))
							.Select(o => new ChildEntry { ProjectPath = Path.Combine(entityLink.ProjectPath, o.Item1), Reference = o.Item2 }));
						// Common version and project object info are set only after the content
						// service has handled the entity and the children are collected. A throw
						// before this point leaves them unchanged.
						_entityLinkService.SetCommonVersionInfo(entityLink, versionInfo);
						_entityLinkService.SetProjectEntryObjectInfo(entityLink, versionInfo);
					}
				}
			}
			catch (Exception ex)
			{
				_logger?.LogError(ex, "Error pulling entities");
				throw;
			}
			return childEntries;
		}

		private Task<IEnumerable<Tuple<string, Reference>>> GetEntityChildrenAsync(Entity entity)
		{
			// A null entity, catalog or entry list yields no children.
			return Task.FromResult(entity?.Catalog?.Entry?.Select(o => Tuple.Create(o.Name, o.Reference)) ?? Enumerable.Empty<Tuple<string, Reference>>());
		}

		private async Task<EntityLink> AddEntityLinkAsync(string projectPath, Reference reference, Dictionary<string, VersionInfo> versionInfos = null)
		{
			var entityLink = _entityLinkService.GetEntityLink(projectPath);
			// Entity link already exists
			if (entityLink != null)
			{
				// For an existing link, only the remote version info is refreshed, and only when
				// the bulk map holds its id.
				if (versionInfos?.TryGetValue(reference.EntityId, out var referenceVersionInfo) ?? false)
				{
					entityLink.SetRemoteVersionInfo(referenceVersionInfo);
				}
				return entityLink;
			}
			// A new link takes its version info from the bulk map when present. Otherwise a single
			// lookup runs, which throws if the remote does not know the entity.
			var versionInfo = versionInfos?.ContainsKey(reference.EntityId) ?? false ? versionInfos[reference.EntityId] : await GetVersionInfoAsync(reference);
			entityLink = new EntityLink(projectPath, versionInfo, reference.EntityId, reference.VersionId, reference.BranchId);
			// Check-out info is attached before the link is added to the link service.
			await SetCheckOutInfoAsync(entityLink, reference.EntityId);
			await _entityLinkService.AddEntityLinkAsync(entityLink);
			return entityLink;
		}

		private async Task SetCheckOutInfoAsync(EntityLink entityLink, string entityId)
		{
			// Only ids that parse as a GUID are queried for check-out info. Any other id clears
			// it.
			if (Guid.TryParse(entityId, out var id))
			{
				var checkOutInfo = await _checkOutService.GetCheckOutInfoAsync(id);
				entityLink.CheckOutInfo = checkOutInfo;
			}
			else
			{
				entityLink.CheckOutInfo = null;
			}
		}

		private async Task<Dictionary<string, VersionInfo>> GetVersionInfosAsync(params Reference[] references)
		{
			var referencedInfos = await _nexusCommsService.GetEntityInfosFromReferencesAsync(references);
			// Results with a null reference or EntityId are dropped, and duplicate EntityIds make
			// ToDictionary throw.
			return referencedInfos.Where(x => x?.Reference?.EntityId != null).ToDictionary(o => o.Reference.EntityId, o => o.ToVersionInfo());
		}

		private async Task<VersionInfo> GetVersionInfoAsync(Reference reference)
		{
			if (!(await GetVersionInfosAsync(reference)).TryGetValue(reference.EntityId, out var version))
			{
				throw new Exception("Unable to find entity");
			}
			return version;
		}

		/// <summary>
		/// A child discovered in a remote catalog: its combined project path and the reference to
		/// pull next.
		/// </summary>
		private struct ChildEntry
		{
			public string ProjectPath { get; set; }
			public Reference Reference { get; set; }
		}

		/// <summary>
		/// One pull target: the link to update and the reference whose entity is fetched for it.
		/// </summary>
		private struct PullEntityRequest
		{
			public EntityLink EntityLink { get; set; }
			public Reference ReferenceToPull { get; set; }
		}
	}
}
