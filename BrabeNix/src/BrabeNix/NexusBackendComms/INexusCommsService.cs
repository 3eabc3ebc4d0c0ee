/*
 * Declares the calls made against the Nexus hub: entity lookup by id or reference, blob info,
 * publishing, roles, check-out and check-in, permission checks, drillhole collections, site info
 * and following entity events. Connect takes session parameters and a language and reports success
 * together with a message, and Connected exposes the current state. Drillhole writes chain through
 * their types: a StateId opens a transaction, holes are published under it, and the commit yields
 * the next state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Blob;
using Hub.Api.Mm.V1.Branch;
using Hub.Api.Mm.V1.CheckOut;
using Hub.Api.Mm.V1.EntityEvent;
using Hub.Api.Mm.V1.Permission;
using Hub.Api.Mm.V1.Publish;
using Hub.Api.Mm.V1.Role;
using Hub.Api.Mm.V1.Site;
using Lanbedex.Drillhole.V2;
using BrabeNix.NexusSession;

namespace BrabeNix.NexusBackendComms
{
    public interface INexusCommsService : IDisposable
    {
        bool Connected { get; }
        Task<(bool success, string message)> Connect(SessionParams nexusSession, Hub.Api.Mm.V1.Language language);
        /// <summary>
        /// The dispose flag defaults to false, so a caller must pass true for disconnecting to also
        /// dispose the service.
        /// </summary>
        Task DisconnectAsync(bool dispose = false);

        /* *** Publish and entities *** *** *** */
        Task<ReferencedEntity> GetEntityFromIdAsync(string entityId);
        /// <summary>
        /// The params arrays take any number of ids or references, singly or as an array, and each
        /// plural call returns a sequence instead of one result.
        /// </summary>
        Task<IEnumerable<ReferencedEntity>> GetEntitiesFromIdsAsync(params string[] entityIds);
        Task<ReferencedEntity> GetEntityFromReferenceAsync(Reference reference);
        Task<IEnumerable<ReferencedEntity>> GetEntitiesFromReferencesAsync(params Reference[] references);
        Task<ReferencedEntityInfo> GetEntityInfoFromReferenceAsync(Reference references);
        Task<IEnumerable<ReferencedEntityInfo>> GetEntityInfosFromReferencesAsync(params Reference[] references);
        Task<IEnumerable<ReferencedEntityInfo>> GetEntityInfosFromEntityIdsAsync(params string[] entityIds);
        Task<IEnumerable<Branch>> GetBranchFromReferenceAsync(Reference reference);
        Task<BlobInfo> GetBlobInfoAsync(BlobReference blobReference);
        Task<BulkPublishResponse> PublishEntitiesAsync(BulkPublishRequest bulkPublishRequest);
        Task<Reference> PublishEntityAsync(Reference publishHead, Entity entity);

        /* *** Roles ***  *** */
        Task<IEnumerable<UserRole>> GetUserRolesAsync(string[] userIds);

        /* *** checkout *** *** *** */
        Task<IEnumerable<CheckOut>> CheckOutEntitiesAsync(string[] entityIds, string comment);
        Task<IEnumerable<string>> CheckInEntitiesAsync(string[] entityIds);
        Task<IEnumerable<CheckOut>> GetCheckOutsAsync(string[] entityIds);

        /* *** Permissions *** *** *** */
        Task<bool> CheckObjectPermissionAsync(string objectId, Permission.Types.Privilege privilege, string userId);
        /// <summary>
        /// Results come back keyed by object id, one bool each, for a single privilege and user.
        /// </summary>
        Task<Dictionary<string, bool>> CheckObjectsPermissionsAsync(string[] objectIds, Permission.Types.Privilege privilege, string userId);
        Task<PermissionList> GetPermissionsBySubjectAsync(string userId);

        /* *** Drillholes *** *** *** */
        Task<StateId> GetCurrentDrillholseStateAsync();
        /// <summary>
        /// The TransactionId returned here is what PublishHolesAsync and
        /// CommitDrillholeTransactionAsync take, so a transaction is begun on a StateId such as one
        /// from GetCurrentDrillholseStateAsync before any holes are published.
        /// </summary>
        Task<TransactionId> BeginDrillholeTransactionAsync(StateId state);
        /// <summary>
        /// Reports beside the new state whether the hub asks for a refresh; the state is null when
        /// the commit failed.
        /// </summary>
        Task<(StateId stateId, bool refreshRequired)> CommitDrillholeTransactionAsync(TransactionId transaction);

        Task<CollectionId> CreateDrillholeCollectionAsync(NewCollectionRequest request);
        /// <summary>
        /// Publishing holes needs an open transaction and a collection id, which
        /// CreateDrillholeCollectionAsync can supply for a new collection.
        /// </summary>
        Task<bool> PublishHolesAsync(TransactionId transactionId, CollectionId collectionId, Structure structure, List<PublishHolesStreamRequest.Types.HoleData> holeDataList);

        Task<Structure> GetCollectionStructureAsync(CollectionId collection, StateId state);
        /// <summary>
        /// Holes arrive as an asynchronous stream for one collection at one state, so callers read
        /// them with await foreach instead of loading them all at once.
        /// </summary>
        IAsyncEnumerable<Hole> GetCollectionHolesStreamAsync(CollectionId collection, StateId state);

        /* *** Site *** *** *** */
        Task<Info> GetSiteInfoAsync(Reference siteReference);
        Task<IEnumerable<(Reference Reference, Info Info)>> GetSitesInfoAsync();

        /* *** Observers *** *** *** */
        Task ObserveEntityEventsAsync(string connectionId, string[] entityIds, Action<EntityEvent> onEvent, CancellationToken cancellationToken);
        /// <summary>
        /// These three calls replace, extend or shrink the followed entity ids for one connection
        /// id, the same kind of id ObserveEntityEventsAsync takes.
        /// </summary>
        Task SetFollowedEntitiesAsync(string connectionId, string[] entityIds);
        Task AddFollowedEntitiesAsync(string connectionId, string[] entityIds);
        Task RemoveFollowedEntitiesAsync(string connectionId, string[] entityIds);
    }
}
