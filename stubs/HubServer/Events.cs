// Hub stand-in: entity event connections. A connection follows entities and receives their
// published versions, check-outs and check-ins, and a heartbeat (NoOp, from the connection's own
// user) on opening and every 30 s. The stream ends after ConnectionLifetimeSeconds (setting, default
// 600), as a hub drops long-lived streams; the SDK then reconnects.
using System.Collections.Concurrent;
using System.Threading.Channels;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Hub.Api.Mm.V1.EntityConnection;
using Hub.Api.Mm.V1.EntityEvent;

namespace HubServer;

public class Connection
{
    public HashSet<string> Entities { get; } = new();
    public Channel<EntityEvent> Events { get; } = Channel.CreateUnbounded<EntityEvent>();
}

public partial class HubStore
{
    public ConcurrentDictionary<string, Connection> Connections { get; } = new();

    /// <summary>Sends the event to every connection following the entity.</summary>
    public void Notify(string entityId, string userId, EntityEvent entityEvent)
    {
        entityEvent.EventMetadata = new EventMetadata { Timestamp = Timestamp.FromDateTime(DateTime.UtcNow), UserId = userId ?? "" };
        foreach (var connection in Connections.Values)
        {
            lock (connection.Entities)
            {
                if (connection.Entities.Contains(entityId))
                {
                    connection.Events.Writer.TryWrite(entityEvent);
                }
            }
        }
    }
}

public class EntityConnections(HubStore store, IConfiguration config) : EntityConnectionService.EntityConnectionServiceBase
{
    private Connection Change(string connectionId, Action<HashSet<string>> change)
    {
        var connection = store.Connections.GetOrAdd(connectionId, _ => new Connection());
        lock (connection.Entities)
        {
            change(connection.Entities);
        }
        return connection;
    }

    public override async Task OpenConnection(OpenConnectionRequest request, IServerStreamWriter<EntityEvent> responseStream, ServerCallContext context)
    {
        var connection = Change(request.ConnectionId, e => e.UnionWith(request.EntityIds));
        var user = UsersService.IdOf(context);
        EntityEvent Heartbeat() => new() { EventMetadata = new EventMetadata { Timestamp = Timestamp.FromDateTime(DateTime.UtcNow), UserId = user }, NoOp = new Empty() };
        connection.Events.Writer.TryWrite(Heartbeat());
        using var timer = new Timer(_ => connection.Events.Writer.TryWrite(Heartbeat()), null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
        using var end = CancellationTokenSource.CreateLinkedTokenSource(context.CancellationToken);
        end.CancelAfter(TimeSpan.FromSeconds(config.GetValue("ConnectionLifetimeSeconds", 600.0)));
        try
        {
            await foreach (var entityEvent in connection.Events.Reader.ReadAllAsync(end.Token))
            {
                await responseStream.WriteAsync(entityEvent);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            store.Connections.TryRemove(request.ConnectionId, out _);
        }
    }

    public override Task<AddConnectionEntitiesResponse> AddConnectionEntities(AddConnectionEntitiesRequest request, ServerCallContext context)
    {
        Change(request.ConnectionId, e => e.UnionWith(request.EntityIds));
        return Task.FromResult(new AddConnectionEntitiesResponse());
    }

    public override Task<RemoveConnectionEntitiesResponse> RemoveConnectionEntities(RemoveConnectionEntitiesRequest request, ServerCallContext context)
    {
        Change(request.ConnectionId, e => e.ExceptWith(request.EntityIds));
        return Task.FromResult(new RemoveConnectionEntitiesResponse());
    }

    public override Task<SetConnectionEntitiesResponse> SetConnectionEntities(SetConnectionEntitiesRequest request, ServerCallContext context)
    {
        Change(request.ConnectionId, e => { e.Clear(); e.UnionWith(request.EntityIds); });
        return Task.FromResult(new SetConnectionEntitiesResponse());
    }
}
