/*
 * Wraps one gRPC channel to a remote hub and exposes its services as async methods: entity and
 * entity-info lookup, branches, sites, blob upload and download, publishing, user roles, check-out
 * and check-in, permission checks, entity event streams and drillhole transactions. Connect
 * creates a TLS channel whose per-call credentials attach a fresh bearer token from the
 * authentication service and, once known, the session id. It then opens a session and stores that
 * id. Each client property builds a stub on the current channel, so every call depends on Connect
 * having set _channel, and DisconnectAsync or Dispose clears it. The drillhole methods chain by
 * their types: a StateId from GetCurrentDrillholseStateAsync feeds BeginDrillholeTransactionAsync,
 * whose TransactionId is taken by PublishHolesAsync and CommitDrillholeTransactionAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Branch;
using Hub.Api.Mm.V1.Blob;
using Hub.Api.Mm.V1.CheckOut;
using Hub.Api.Mm.V1.EntityConnection;
using Hub.Api.Mm.V1.EntityEvent;
using Hub.Api.Mm.V1.Publish;
using Hub.Api.Mm.V1.Role;
using Hub.Api.Mm.V1.Session;
using Hub.Api.Mm.V1.Site;
using Lanbedex.Drillhole.V2;
using BrabeNix.Authentication;
using UserId = Hub.Api.Mm.V1.User.UserId;
using Google.Api;
using Grpc.Core;
using Grpc.Net.Client;
using Hub.Api.Mm.V1.Permission;
using Microsoft.Extensions.Logging;
using BrabeNix.BlobTransfer;
using BrabeNix.NexusSession;

namespace BrabeNix.NexusBackendComms
{
    public class NexusGrpcCommsService : INexusCommsService, IDisposable, IBlobTransferService
    {
        /// <summary>
        /// Read on every outgoing call by the interceptor built in Connect, so each request asks it
        /// for a current access token.
        /// </summary>
        private IAuthenticationService _authenticationService;
        /// <summary>
        /// Set from the OpenSession response and sent as the session_id header whenever non-null;
        /// only DisconnectAsync clears it, so a second Connect without a disconnect sends the
        /// previous id on its OpenSession call.
        /// </summary>
        private string _sessionId { get; set; }
        /// <summary>
        /// Captured from SynchronizationContext.Current on the first Connect only and kept across
        /// reconnects.
        /// </summary>
        private SynchronizationContext _context;
        /// <summary>
        /// Null means disconnected; Connected and every client property below read it, and Connect,
        /// DisconnectAsync and a failed Connect are the places that change it.
        /// </summary>
        private GrpcChannel _channel;
        /// <summary>
        /// Optional; every log call goes through ?. so a null logger silences logging instead of
        /// throwing.
        /// </summary>
        private ILogger _logger;

        // gRPC-related
        private Sessions.SessionsClient SessionsClient =>
            _channel == null ? null : new Sessions.SessionsClient(_channel);

        /// <summary>
        /// Each property builds a new stub over whatever _channel is at the moment of access, so
        /// after a reconnect the next call uses the new channel; while disconnected it yields null
        /// and a call through it throws NullReferenceException.
        /// </summary>
        private Sites.SitesClient SitesClient => _channel == null ? null : new Sites.SitesClient(_channel);
        /// <summary>
        /// Serves GetBlobInfoAsync and both blob transfer paths.
        /// </summary>
        private Blob.BlobClient BlobClient => _channel == null ? null : new Blob.BlobClient(_channel);

        /// <summary>
        /// Serves entity obtain, info and publish calls.
        /// </summary>
        private Publish.PublishClient PublishClient => _channel == null ? null : new Publish.PublishClient(_channel);

        private Branches.BranchesClient BranchesClient =>
            _channel == null ? null : new Branches.BranchesClient(_channel);

        private RoleService.RoleServiceClient RoleServiceClient => _channel == null
            ? null
            : new RoleService.RoleServiceClient(_channel);

        private CheckOutService.CheckOutServiceClient CheckOutServiceClient => _channel == null
            ? null
            : new CheckOutService.CheckOutServiceClient(_channel);

        private Permissions.PermissionsClient PermissionsClient => _channel == null
            ? null
            : new Permissions.PermissionsClient(_channel);

        /// <summary>
        /// Serves the entity event stream and the follow-list methods, which share one server-side
        /// connection id per observer.
        /// </summary>
        private EntityConnectionService.EntityConnectionServiceClient EntityEventConnection =>
            _channel == null
                ? null
                : new EntityConnectionService.EntityConnectionServiceClient(_channel);

        /// <summary>
        /// Serves the drillhole state, transaction, collection and hole methods.
        /// </summary>
        private HoleService.HoleServiceClient HoleServiceClient =>
            _channel == null ? null : new HoleService.HoleServiceClient(_channel);

        /// <summary>
        /// The constructor only stores dependencies; no channel exists until Connect succeeds.
        /// </summary>
        public NexusGrpcCommsService(IAuthenticationService authenticationService, ILogger logger = null)
        {
            _authenticationService = authenticationService;
            _logger = logger;
        }

        /// <summary>
        /// Reflects only whether a channel object is held, not whether the network link or the
        /// session is live; a Connect whose OpenSession returns a null response still leaves this
        /// true.
        /// </summary>
        public bool Connected => _channel != null;

        public async Task<ReferencedEntity> GetEntityFromIdAsync(string entityId)
        {
            // Wraps the single id in a Reference; FirstOrDefault yields null when the server
            // returns no item.
            return (await GetEntitiesFromReferencesAsync(new Reference() {EntityId = entityId})).FirstOrDefault();
        }

        public async Task<ReferencedEntity> GetEntityFromReferenceAsync(Reference reference)
        {
            // Same path as the id overload, but the caller's Reference is sent as given, with all
            // of its fields.
            return (await GetEntitiesFromReferencesAsync(reference)).FirstOrDefault();
        }

        // Get entities from a set of ids
        public async Task<IEnumerable<ReferencedEntity>> GetEntitiesFromIdsAsync(params string[] entityIds)
        {
            // Maps ids one to one, keeping their order; an empty array leads to an empty request.
            var references = GetReferences(entityIds);

            // Results come back in the order the server returns them, not necessarily matched to
            // the ids.
            return await GetEntitiesFromReferencesAsync(references);
        }

        public async Task<IEnumerable<ReferencedEntity>> GetEntitiesFromReferencesAsync(
            params Reference[] references)
        {
            // Create an ObtainRequest
            var request = new ObtainRequest();
            // Reference is a repeated protobuf field, so it is filled with AddRange rather than
            // assigned.
            request.Reference.AddRange(references);

            // Get the entities
            var response = await PublishClient.ObtainAsync(request);

            // Return the entities
            return response.Item.ToList();
        }

        private Reference[] GetReferences(params string[] entityIds)
        {
            // Only EntityId is set; every other Reference field keeps its protobuf default.
            return entityIds.Select(id => new Reference() {EntityId = id}).ToArray();
        }

        // Get enity infos for a set of entity ids

        public async Task<IEnumerable<ReferencedEntityInfo>> GetEntityInfosFromEntityIdsAsync(
            params string[] entityIds)
        {
            // Same id-to-reference mapping as GetEntitiesFromIdsAsync, but ending in the Info RPC
            // instead of Obtain.
            var references = GetReferences(entityIds);

            return await GetEntityInfosFromReferencesAsync(references);
        }

        public async Task<ReferencedEntityInfo> GetEntityInfoFromReferenceAsync(Reference references)
        {
            // Returns null when the server sends back no info item.
            return (await GetEntityInfosFromReferencesAsync(references)).FirstOrDefault();
        }


        /// <summary>
        /// Builds the same ObtainRequest as GetEntitiesFromReferencesAsync (the collection
        /// initializer adds to the repeated field) but calls InfoAsync, which returns info records
        /// rather than full entities.
        /// </summary>
        public async Task<IEnumerable<ReferencedEntityInfo>> GetEntityInfosFromReferencesAsync(
            params Reference[] references)
        {
            // Create an ObtainRequest
            var request = new ObtainRequest
            {
                Reference = {references}
            };

            // Get the entity infos
            var response = await PublishClient.InfoAsync(request);

            // Return the entity infos
            return response.Item.ToList();
        }

        public async Task<IEnumerable<Branch>> GetBranchFromReferenceAsync(Reference reference)
        {
            // The Reference itself is the request message; every branch in the reply is returned
            // as a list.
            var response = await BranchesClient.GetBranchesAsync(reference);
            return response.Item.ToList();
        }

        public async Task<IEnumerable<(Reference, Hub.Api.Mm.V1.Site.Info)>> GetSitesInfoAsync()
        {
            // First fetches the site references, then one info call per site.
            var response = await SitesClient.GetAllAsync(new Empty());
            // Info calls run concurrently and Task.WhenAll keeps the order of response.Site; each
            // failure is caught per site, so with three sites where the second fails the result is
            // [(s1, info1), (s2, null), (s3, info3)] instead of a thrown exception.
            var siteResponses = await Task.WhenAll(response.Site.Select(async siteReference =>
            {
                try
                {
                    var siteInfo = await GetSiteInfoAsync(siteReference);
                    return (siteReference, siteInfo);
                }
                catch (Exception e)
                {
                    _logger?.LogError(e, "Error retrieving site info for {SiteId}", siteReference.EntityId);
                    return (siteReference, (Hub.Api.Mm.V1.Site.Info) null);
                }
            }));

            return siteResponses;
        }


        public async Task<Hub.Api.Mm.V1.Site.Info> GetSiteInfoAsync(Reference siteReference)
        {
            // No catch here; RPC errors reach the caller, which GetSitesInfoAsync handles per
            // site.
            var response = await SitesClient.GetInfoAsync(siteReference);
            return response;
        }

        public async Task PullBlobAsync(string blobId, Stream stream, ProgressCallback progressCallback = null)
        {
            // Passes no size, so the private overload first looks it up with GetBlobInfoAsync to
            // use as the progress denominator.
            await PullBlobAsync(new BlobReference() {Id = blobId}, stream, progressCallback);
        }

        private async Task PullBlobAsync(BlobReference blobReference, Stream stream,
            ProgressCallback progressCallback,
            ulong? size = null)
        {
            // The size is needed only for progress fractions; a caller that already knows it saves
            // one RPC.
            if (size == null)
            {
                var blobInfo = await GetBlobInfoAsync(blobReference);
                size = blobInfo.Size;
            }

            // Captures one stub so the pull call is made on the channel current at this point.
            var blob = BlobClient;

            // Bsam is set to an empty pull request; only the blob id identifies what to download.
            var req = new BlobPullRequest
            {
                Id = blobReference,
                Bsam = new BsamPullRequest()
            };

            // The using disposes the server-streaming call when the loop ends or throws.
            using var call = blob.PullBlob(req);

            var downloadedSize = 0;
            // The callback runs before each chunk is written, with the fraction already written:
            // for a 300 KiB blob sent in 128 KiB chunks it sees 0, 0.4267 and 0.8533, and 1.0 is
            // never reported.
            while (await call.ResponseStream.MoveNext())
            {
                // A callback returning true aborts with an exception; bytes already written stay
                // in the destination stream. With no callback the ?? false keeps the download
                // going.
                if (progressCallback?.Invoke((double) downloadedSize / size.Value) ?? false)
                {
                    throw new Exception("Cancelled");
                }

                var chunk = call.ResponseStream.Current;
                // Copies the chunk bytes into the destination at its current position, so the
                // caller chooses where the blob lands.
                chunk.Data.WriteTo(stream);
                // Running total used for the next progress fraction.
                downloadedSize += chunk.Data.Length;
            }
        }

        public async Task PushBlobAsync(string blobId, Stream stream, ulong? size = null,
            ProgressCallback progressCallback = null)
        {
            // When size is null stream.Length is read, which throws NotSupportedException for a
            // non-seekable stream.
            await PushBlobAsync(new BlobReference() {Id = blobId}, stream, size ?? (ulong) stream.Length,
                progressCallback);
        }

        public async Task PushBlobAsync(BlobReference blobReference, Stream stream, ulong size,
            ProgressCallback progressCallback)
        {
            // Chunk size of 128 KiB, that is 131072 bytes per message at most.
            var buffSize = 128 * 1024;
            var buf = new byte[buffSize];
            // A DateTime.MaxValue deadline means the upload has no time limit.
            using var call = BlobClient.PushBlobToStream(deadline: DateTime.MaxValue);

            if (call == null) throw new Exception("Cannot establish data upload stream.");

            // Uploads from the stream's current Position to its end, not from the start, and needs
            // Position and Length to be readable; a 300 KiB stream at position 0 goes out as
            // chunks of 128, 128 and 44 KiB.
            while (stream.Position < stream.Length)
            {
                // Fraction sent so far, reported before each chunk, as in the pull path.
                var progress = (float) stream.Position / stream.Length;

                // Returning true leaves without completing the request stream; the using then
                // disposes the unfinished call, which cancels it.
                if (progressCallback?.Invoke(progress) ?? false)
                {
                    return;
                }

                int read = await stream.ReadAsync(buf, 0, buffSize);
                // Stops early if the stream ends before the Length it reported.
                if (read <= 0)
                    break;

                // Every message repeats the blob id and an empty Bsam section alongside its slice
                // of data.
                var m = new BlobPushRequest
                {
                    Id = blobReference,
                    Bsam = new BsamPushRequest(),

                    Data = ByteString.CopyFrom(buf, 0, read)
                };

                // Each write is awaited before the next read, since a gRPC request stream accepts
                // one pending write at a time.
                await call.RequestStream.WriteAsync(m);
            }

            // Signals end of upload; awaiting the call afterwards waits for the server's reply and
            // surfaces a server error as RpcException.
            await call.RequestStream.CompleteAsync();
            await call;
        }

        public async Task<BulkPublishResponse> PublishEntitiesAsync(BulkPublishRequest bulkPublishRequest)
        {
            // Passes the request straight through; errors propagate, unlike PublishEntityAsync.
            return await PublishClient.BulkPublishAsync(bulkPublishRequest);
        }

        /// <summary>
        /// Publishes one entity onto the given head and returns the reference the server assigns to
        /// it.
        /// </summary>
        public async Task<Reference> PublishEntityAsync(Reference publishHead, Entity entity)
        {
            Reference r = null;

            // Errors are logged and swallowed, so a null result is the only sign of failure to the
            // caller.
            try
            {
                var e = new PublishRequest
                {
                    Head = publishHead,
                    Entity = entity,
                };

                r = await PublishClient.PublishAsync(e);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error publishing entity");
                r = null;
            }

            return r;
        }


        public async Task<IEnumerable<UserRole>> GetUserRolesAsync(string[] userIds)
        {
            // Each id becomes a UserId message, in the given order.
            var users = userIds.Select(userId => new UserId {Id = userId}).ToList();

            var getUserRolesRequest = new GetUserRolesRequest();
            getUserRolesRequest.UserIds.AddRange(users);

            var response = await RoleServiceClient.GetUserRolesAsync(getUserRolesRequest);

            // The repeated field is returned directly as the enumerable.
            return response.UserRoles;
        }

        public async Task<IEnumerable<CheckOut>> CheckOutEntitiesAsync(string[] entityIds, string comment)
        {
            try
            {
                var checkoutRequest = new CheckOutEntitiesRequest();
                checkoutRequest.EntityIds.AddRange(entityIds);
                // A null comment makes the protobuf string setter throw ArgumentNullException,
                // which the catch below logs and rethrows.
                checkoutRequest.Comment = comment as string;

                var response = await CheckOutServiceClient.CheckOutEntitiesAsync(checkoutRequest);
                // Logs the number of ids requested, not the number of check-outs returned.
                _logger?.LogDebug($"CheckOut: checked out {entityIds.Length} entities");
                return response.CheckOuts;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error checking out entities");
                // Rethrowing with throw; keeps the original stack trace for the caller.
                throw;
            }
        }

        public async Task<IEnumerable<string>> CheckInEntitiesAsync(params string[] entityIds)
        {
            try
            {
                var checkoutRequest = new CheckInEntitiesRequest();
                checkoutRequest.EntityIds.AddRange(entityIds);
                var response = await CheckOutServiceClient.CheckInEntitiesAsync(checkoutRequest);
                _logger?.LogDebug($"CheckIn: checked in {entityIds.Length} entities");
                // Returns the ids the server reports as checked in, which may differ from those
                // requested.
                return response.EntityIds;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error checking in entities");
                throw;
            }
        }

        public async Task<IEnumerable<CheckOut>> GetCheckOutsAsync(params string[] entityIds)
        {
            try
            {
                var getRequest = new GetCheckOutsRequest();
                getRequest.EntityIds.AddRange(entityIds);
                var response = await CheckOutServiceClient.GetCheckOutsAsync(getRequest);
                // Logs the requested count, as the other check-out methods do.
                _logger?.LogDebug($"GetCheckOuts: retrieved checkout info for {entityIds.Length} entities");
                return response.CheckOuts;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error retrieving checkout information");
                throw;
            }
        }

        public async Task<bool> CheckObjectPermissionAsync(string objectId, Hub.Api.Mm.V1.Permission.Permission.Types.Privilege privilege,
            string userId)
        {
            // The single check sends subject, object and privilege as one Permission message.
            var permission = new Hub.Api.Mm.V1.Permission.Permission()
            {
                Subject = new Subject() {UserId = new UserId() {Id = userId}},
                Object = new Hub.Api.Mm.V1.Permission.Object() {ObjectId = objectId},
                Privilege = privilege,
            };

            var result = await PermissionsClient.CheckAsync(permission);
            // The reply is a bool wrapper; Value is the allow or deny decision.
            return result.Value;
        }

        public async Task<Dictionary<string, bool>> CheckObjectsPermissionsAsync(string[] objectIds, Hub.Api.Mm.V1.Permission.Permission.Types.Privilege privilege,
            string userId)
        {
            var request = new BatchCheckRequest()
            {
                PermissionList = new PermissionList()
            };

            // One Permission per object id, all sharing the same user and privilege.
            request.PermissionList.Permission.AddRange(objectIds.Select(objectId => new Hub.Api.Mm.V1.Permission.Permission()
            {
                Object = new Hub.Api.Mm.V1.Permission.Object() {ObjectId = objectId},
                Privilege = privilege,
                Subject = new Subject() {UserId = new UserId() {Id = userId}},
            }));

            var result = await PermissionsClient.BatchCheckAsync(request);
            // Keys the result by object id taken from each result; if results repeat an id,
            // ToDictionary throws ArgumentException.
            return result.CheckResults.ToDictionary(x => x.Permission.Object.ObjectId, x => x.Allowed);
        }

        public async Task<PermissionList> GetPermissionsBySubjectAsync(string userId)
        {
            // The Subject carries only the user id.
            var request = new Subject() {UserId = new UserId() {Id = userId}};

            return await PermissionsClient.GetPermissionsBySubjectAsync(request);
        }

        /// <summary>
        /// Runs until the server ends the stream or the token cancels it; callers usually start it
        /// as a background task and keep its connection id for the follow methods.
        /// </summary>
        public async Task ObserveEntityEventsAsync(string connectionId, string[] entityIds,
            Action<EntityEvent> onEvent, CancellationToken cancellationToken)
        {
            try
            {
                // Checked up front so a disconnected service fails with a clear message rather
                // than a null dereference.
                if (EntityEventConnection == null)
                {
                    throw new Exception("Not connected to Nexus");
                }

                var req = new OpenConnectionRequest
                {
                    ConnectionId = connectionId,
                };
                req.EntityIds.AddRange(entityIds);

                // The token is passed to the call, so cancelling it ends MoveNext with a Cancelled
                // status.
                var call = EntityEventConnection.OpenConnection(req, cancellationToken: cancellationToken);

                while (await call.ResponseStream.MoveNext())
                {
                    var message = call.ResponseStream.Current;
                    // Events are delivered one at a time on the reading task; an exception from
                    // onEvent ends the stream through the general catch.
                    onEvent.Invoke(message);
                }
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.Cancelled)
            {
                Console.WriteLine("Stream cancelled.");
                throw new OperationCanceledException(e.Message);
            }
            catch (Exception e)
            {
                // Errors go to the console, not the logger, and are rethrown.
                Console.WriteLine("Error reading from stream: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends the full entity list for the connection; the Add and Remove methods below send
        /// only changes to it.
        /// </summary>
        public async Task SetFollowedEntitiesAsync(string connectionId, string[] entityIds)
        {
            try
            {
                var req = new SetConnectionEntitiesRequest
                {
                    ConnectionId = connectionId,
                };

                req.EntityIds.AddRange(entityIds);
                await EntityEventConnection.SetConnectionEntitiesAsync(req);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error setting followed entities: " + e.Message);
                throw;
            }
        }
        
        public async Task AddFollowedEntitiesAsync(string connectionId, string[] entityIds)
        {
            try
            {
                var req = new AddConnectionEntitiesRequest
                {
                    ConnectionId = connectionId,
                };

                req.EntityIds.AddRange(entityIds);
                await EntityEventConnection.AddConnectionEntitiesAsync(req);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error adding followed entities: " + e.Message);
                throw;
            }
        }
        
        public async Task RemoveFollowedEntitiesAsync(string connectionId, string[] entityIds)
        {
            try
            {
                var req = new RemoveConnectionEntitiesRequest
                {
                    ConnectionId = connectionId,
                };

                req.EntityIds.AddRange(entityIds);
                await EntityEventConnection.RemoveConnectionEntitiesAsync(req);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error remove followed entities: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns null on any failure, after logging.
        /// </summary>
        public async Task<StateId> GetCurrentDrillholseStateAsync()
        {
            StateId stateId = null;
            try
            {
                var response = await HoleServiceClient.GetCurrentStateAsync(new Lanbedex.Drillhole.V2.GetCurrentStateRequest());
                // The ?. keeps a null response from throwing; stateId then stays null.
                stateId = response?.StateId;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error retrieving drillhole state");
                return null;
            }

            _logger?.LogDebug("GetCurrentState: stateId = " + stateId?.Id);

            return stateId;
        }
        
        public async Task<bool> PublishHolesAsync(TransactionId transactionId, CollectionId collectionId, Structure structure, List<PublishHolesStreamRequest.Types.HoleData> holeDataList)
        {
            // Null or empty ids return false before any stream is opened.
            if (string.IsNullOrEmpty(transactionId?.Id) || string.IsNullOrEmpty(collectionId?.Id))
            {
                _logger?.LogError("Cannot PublishHoles with empty transactionId (" + transactionId?.Id + ") or collectionId (" + collectionId?.Id + ")");
                return false;
            }
            
            try
            {
                // The using disposes the client-streaming call whether publishing completes or
                // fails.
                using var call = HoleServiceClient.PublishHolesStream();
                // Message order is fixed: metadata first, then the structure, then one message per
                // hole.
                await call.RequestStream.WriteAsync(new PublishHolesStreamRequest
                {
                    Metadata = new PublishHolesStreamRequest.Types.Metadata
                    {
                        TransactionId = transactionId,
                        CollectionId = collectionId
                    }
                });
                
                await call.RequestStream.WriteAsync(new PublishHolesStreamRequest
                {
                    StructureInfo = new PublishHolesStreamRequest.Types.StructureInfo()
                    {
                        Structure = structure
                    }
                });

                // An empty hole list still sends metadata and structure.
                foreach (var holeData in holeDataList)
                {
                    await call.RequestStream.WriteAsync(new PublishHolesStreamRequest
                    {
                        HoleData = holeData
                    });
                }

                await call.RequestStream.CompleteAsync();

                // Awaiting the call waits for the server's verdict; a server error throws here and
                // becomes false below.
                await call;
                _logger?.LogDebug("PublishHoles success: transactionId = " + transactionId?.Id + ", collectionId = " + collectionId?.Id);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error publishing Drillholes");
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Returns null on failure; being virtual, it can be overridden.
        /// </summary>
        public virtual async Task<TransactionId> BeginDrillholeTransactionAsync(StateId state)
        {
            TransactionId transaction = null;
            try
            {
                var response = await HoleServiceClient.BeginAsync(new Lanbedex.Drillhole.V2.BeginRequest() {StateId = state});
                transaction = response?.TransactionId;
                _logger?.LogDebug("Begin: transactionId = " + transaction?.Id);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error Beginning Transaction");
                transaction = null;
            }

            return transaction;
        }
        
        /// <summary>
        /// On failure returns (null, false); a null response also leaves refreshRequired false.
        /// </summary>
        public virtual async Task<(StateId stateId, bool refreshRequired)> CommitDrillholeTransactionAsync(TransactionId transaction)
        {
            StateId stateId = null;
            bool refreshRequired = false;
            try
            {
                var response = await HoleServiceClient.CommitAsync(new Lanbedex.Drillhole.V2.CommitRequest() {TransactionId = transaction});
                stateId = response?.StateId;
                refreshRequired = response?.RefreshRequired ?? false;

                _logger?.LogDebug("Commited Transaction: transactionId = " + transaction?.Id);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, $"Error Committing Transaction transactionId = {transaction?.Id}");
                stateId = null;
            }

            return (stateId, refreshRequired);
        }
        
        /// <summary>
        /// The caller builds the whole request; only the new collection id is returned, or null on
        /// failure.
        /// </summary>
        public virtual async Task<CollectionId> CreateDrillholeCollectionAsync(NewCollectionRequest request)
        {
            CollectionId collectionId = null;
            try
            {
                var response = await HoleServiceClient.NewCollectionAsync(request);
                collectionId = response?.CollectionId;

                _logger?.LogDebug("NewCollection: collectionId = " + collectionId?.Id);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error creating collection");
                collectionId = null;
            }

            return collectionId;
        }

        public async Task<Structure> GetCollectionStructureAsync(CollectionId collection, StateId state)
        {
            Structure structure = null;
            try
            {
                var response = await HoleServiceClient.GetCollectionStructureAsync(new Lanbedex.Drillhole.V2.GetCollectionStructureRequest()
                {
                    CollectionId = collection,
                    StateId = state,
                });

                // The catch also covers a null response here, leaving structure null.
                structure = response.Structure;
            }
            catch (Exception e)
            {
                // Protobuf messages format through ToString, so the ids appear as their JSON text.
                _logger?.LogError(e, $"Error getting structure for Collection {collection}, State {state}");
                structure = null;
            }

            return structure;
        }
        
        /// <summary>
        /// An async iterator that flattens holes across response messages, yielding each as it
        /// arrives.
        /// </summary>
        public async IAsyncEnumerable<Lanbedex.Drillhole.V2.Hole> GetCollectionHolesStreamAsync(CollectionId collection, StateId state)
        {
            AsyncServerStreamingCall<FetchHolesResponse> holesResponse = null;
            try
            {
                holesResponse = HoleServiceClient.FetchHoles(new FetchHolesRequest
                {
                    CollectionId = collection,
                    StateId = state,
                });
            }
            catch (Exception e)
            {
                // Only starting the call is guarded, since C# forbids yield return inside a try
                // with a catch; errors while reading the stream reach the consumer's loop.
                _logger?.LogError(e, $"Error getting holes for Collection {collection}, State {state}");
                yield break;
            }
            
            while (await holesResponse.ResponseStream.MoveNext())
            {
                var response = holesResponse.ResponseStream.Current;
                foreach (var hole in response.Holes)
                {
                    yield return hole;
                }
            }
        }

        /// <summary>
        /// Wraps one reference in a batched request.
        /// </summary>
        public async Task<BlobInfo> GetBlobInfoAsync(BlobReference blobReference)
        {
            var batchGetBlobInfo = new GetBlobInfoBatchedRequest();
            batchGetBlobInfo.BlobReference.Add(blobReference);

            var response = await BlobClient.GetBlobInfoBatchedAsync(batchGetBlobInfo);
            // First throws InvalidOperationException if the server returns no info.
            return response.BlobInfo.First();
        }
        
        
        /// <summary>
        /// Returns (success, message), where the message is empty on success and the exception text
        /// on failure.
        /// </summary>
        public async Task<(bool, string)> Connect(SessionParams sessionParams, Language language)
        {
            if (_channel != null)
            {
                // An existing channel is shut down before a new one replaces it.
                await _channel.ShutdownAsync();
                _channel = null;
            }

            if (_context == null)
            {
                _context = SynchronizationContext.Current;
            }

            try
            {
                // The interceptor runs on every call, so each request asks the authentication
                // service for a token.
                var callCredentials = CallCredentials.FromInterceptor(async (context, metadata) =>
                {
                    var auth2Token = await _authenticationService.GetAccessTokenAsync();
                    metadata.Add("Authorization", $"Bearer {auth2Token}");

                    //Add session_id header if we have one already
                    if (_sessionId != null)
                    {
                        metadata.Add("session_id", _sessionId);
                    }

                    await Task.CompletedTask;
                });

                // Call credentials ride on a TLS channel; gRPC sends per-call credentials only
                // over secure channels.
                var channelCredentials = ChannelCredentials.Create(ChannelCredentials.SecureSsl, callCredentials); 

                var channelOptions = new GrpcChannelOptions
                {
                    Credentials = channelCredentials
                };

                // The address comes from the session parameters.
                _channel = GrpcChannel.ForAddress(sessionParams.ConnectionPoint, channelOptions);
                
                var openRequest = new Hub.Api.Mm.V1.Session.OpenRequest
                {
                    Project = sessionParams.ProjectId,
                    Site = sessionParams.SiteId,
                    Workspace = sessionParams.WorkspaceId,
                    UiLanguage = language,
                };
                
                // OpenSession goes through the same interceptor, so it already carries the bearer
                // token.
                var response = await SessionsClient.OpenSessionAsync(openRequest);
                _sessionId = response?.SessionId;
            }
            catch(Exception e)
            {
                _logger?.LogError(e, "Error connecting to Nexus");
                // The failed channel reference is dropped, so Connected reads false.
                _channel = null;
                return (false, e.Message);
            }

            // Returns (true, "") after a channel is created, even if no session id came back.
            return (_channel != null, "");
        }

        /// <summary>
        /// With dispose false the channel is only dropped from this object, neither shut down nor
        /// disposed.
        /// </summary>
        public async Task DisconnectAsync(bool dispose = false)
        {
            if (!Connected)
            {
                return;
            }

            if (dispose)
            {
                _channel.Dispose();
            }

            _channel = null;
            // Clearing the session id stops later calls from sending the old session_id header.
            _sessionId = null;
        }

        /// <summary>
        /// Blocks on DisconnectAsync with dispose true. The channel is disposed, and the channel
        /// reference and session id are cleared.
        /// </summary>
        public void Dispose()
        {
            // DisconnectAsync contains no awaits, so its task is already complete and Wait returns
            // at once.
            DisconnectAsync(true).Wait();
        }
    }
}
