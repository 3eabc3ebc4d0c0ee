// Hub stand-in: live entity events. OpenConnection streams a heartbeat at once and every
// HeartbeatSeconds (setting, default 10), and the events raised when an entity the connection
// follows is published, checked out or checked in; it ends the stream after
// ConnectionLifetimeSeconds (setting, default 600), as a hub drops long-lived streams.
using System.Threading.Channels;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.CheckOut;
using Hub.Api.Mm.V1.EntityConnection;
using Hub.Api.Mm.V1.EntityEvent;
using Hub.Api.Mm.V1.Publish;
using EventEntity = Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.Entity;

namespace HubServer;

public partial class HubStore
{
    public EntityEvents Events { get; } = new();
}

/// <summary>The open connections, each with the entities it follows and its queue of events.</summary>
public class EntityEvents
{
    public class Connection
    {
        public HashSet<string> Followed = new();
        public Channel<EntityEvent> Queue = Channel.CreateUnbounded<EntityEvent>();
    }

    public readonly Dictionary<string, Connection> Connections = new();

    /// <summary>Sends each connection the event for the entities among these that it follows.</summary>
    public void Raise(string userId, IEnumerable<EventEntity> entities, Action<EntityEvent, List<EventEntity>> fill)
    {
        lock (Connections)
        {
            foreach (var connection in Connections.Values)
            {
                var followed = entities.Where(e => connection.Followed.Contains(e.EntityId)).ToList();
                if (followed.Count == 0)
                {
                    continue;
                }
                var entityEvent = new EntityEvent { EventMetadata = new EventMetadata { Timestamp = Timestamp.FromDateTime(DateTime.UtcNow), UserId = userId } };
                fill(entityEvent, followed);
                connection.Queue.Writer.TryWrite(entityEvent);
            }
        }
    }

    public void Change(string connectionId, Action<HashSet<string>> change)
    {
        lock (Connections)
        {
            if (!Connections.TryGetValue(connectionId, out var connection))
            {
                throw new RpcException(new Status(StatusCode.NotFound, $"Unknown connection {connectionId}"));
            }
            change(connection.Followed);
        }
    }
}

public class EntityConnectionService(HubStore store, IConfiguration config) : Hub.Api.Mm.V1.EntityConnection.EntityConnectionService.EntityConnectionServiceBase
{
    public override async Task OpenConnection(OpenConnectionRequest request, IServerStreamWriter<EntityEvent> responseStream, ServerCallContext context)
    {
        var heartbeat = TimeSpan.FromSeconds(config.GetValue("HeartbeatSeconds", 10.0));
        var lifetime = TimeSpan.FromSeconds(config.GetValue("ConnectionLifetimeSeconds", 600.0));
        var connection = new EntityEvents.Connection { Followed = new HashSet<string>(request.EntityIds) };
        lock (store.Events.Connections)
        {
            store.Events.Connections[request.ConnectionId] = connection;
        }
        using var end = CancellationTokenSource.CreateLinkedTokenSource(context.CancellationToken);
        end.CancelAfter(lifetime);
        try
        {
            while (!end.IsCancellationRequested)
            {
                await responseStream.WriteAsync(new EntityEvent
                {
                    EventMetadata = new EventMetadata { Timestamp = Timestamp.FromDateTime(DateTime.UtcNow), UserId = ((SeedUser)context.UserState["user"]).Id },
                    NoOp = new Empty(),
                });
                using var wait = CancellationTokenSource.CreateLinkedTokenSource(end.Token);
                wait.CancelAfter(heartbeat);
                try
                {
                    while (await connection.Queue.Reader.WaitToReadAsync(wait.Token))
                    {
                        while (connection.Queue.Reader.TryRead(out var entityEvent))
                        {
                            await responseStream.WriteAsync(entityEvent);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
            }
        }
        finally
        {
            lock (store.Events.Connections)
            {
                store.Events.Connections.Remove(request.ConnectionId);
            }
        }
    }

    public override Task<AddConnectionEntitiesResponse> AddConnectionEntities(AddConnectionEntitiesRequest request, ServerCallContext context)
    {
        store.Events.Change(request.ConnectionId, f => f.UnionWith(request.EntityIds));
        return Task.FromResult(new AddConnectionEntitiesResponse());
    }

    public override Task<RemoveConnectionEntitiesResponse> RemoveConnectionEntities(RemoveConnectionEntitiesRequest request, ServerCallContext context)
    {
        store.Events.Change(request.ConnectionId, f => f.ExceptWith(request.EntityIds));
        return Task.FromResult(new RemoveConnectionEntitiesResponse());
    }

    public override Task<SetConnectionEntitiesResponse> SetConnectionEntities(SetConnectionEntitiesRequest request, ServerCallContext context)
    {
        store.Events.Change(request.ConnectionId, f => { f.Clear(); f.UnionWith(request.EntityIds); });
        return Task.FromResult(new SetConnectionEntitiesResponse());
    }
}

/// <summary>
/// Raises the entity events after a publish, a check-out or a check-in has succeeded, as the
/// user who made the call.
/// </summary>
public class EntityEventInterceptor(HubStore store) : Interceptor
{
    public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
    {
        var response = await continuation(request, context);
        var user = ((SeedUser)context.UserState["user"]).Id;
        switch (request, response)
        {
            case (PublishRequest publish, Reference reference):
                Published(user, publish.Entity, reference);
                break;
            case (BulkPublishRequest bulk, BulkPublishResponse published):
                for (var i = 0; i < published.References.Count; i++)
                {
                    Published(user, bulk.PublishRequests[i].Entity, published.References[i]);
                }
                break;
            case (CheckOutEntitiesRequest checkOut, CheckOutEntitiesResponse checkedOut):
                store.Events.Raise(user, Entities(checkedOut.CheckOuts.Select(c => c.EntityId)),
                    (e, entities) => e.CheckedOut = new EntityEvent.Types.CheckedOutEvent { Comment = checkOut.Comment, Entities = { entities } });
                break;
            case (CheckInEntitiesRequest, CheckInEntitiesResponse checkedIn):
                store.Events.Raise(user, Entities(checkedIn.EntityIds),
                    (e, entities) => e.CheckedIn = new EntityEvent.Types.CheckedInEvent { Entities = { entities } });
                break;
        }
        return response;
    }

    private void Published(string user, Entity entity, Reference reference)
    {
        store.Events.Raise(user, new[] { new EventEntity { EntityId = reference.EntityId, EntityName = entity?.Metadata?.Name ?? "" } },
            (e, _) => e.VersionPublished = new EntityEvent.Types.VersionPublishedEvent { Entity = new EventEntity { EntityId = reference.EntityId, EntityName = entity?.Metadata?.Name ?? "" }, Reference = reference });
    }

    private IEnumerable<EventEntity> Entities(IEnumerable<string> ids) =>
        ids.Select(id => new EventEntity { EntityId = id, EntityName = store.Obtain(new Reference { EntityId = id })?.Entity.Metadata?.Name ?? "" }).ToList();

    /// <summary>Registers the interceptor after the stand-in's others (the user check first).</summary>
    public static void Register(IServiceCollection services) =>
        services.Configure<Grpc.AspNetCore.Server.GrpcServiceOptions>(o => o.Interceptors.Add<EntityEventInterceptor>());
}
