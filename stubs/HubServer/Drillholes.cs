// Hub stand-in: the drillhole HoleService the SDK calls. Each committed state is a snapshot of
// the collections (structure and holes); a transaction works on a copy of the state it began
// from, and its commit becomes the current state.
using Grpc.Core;
using Lanbedex.Drillhole.V2;

namespace HubServer;

public class DrillholeState
{
    public Dictionary<string, (Structure Structure, Dictionary<string, Hole> Holes)> Collections { get; } = new();

    public DrillholeState Copy()
    {
        var copy = new DrillholeState();
        foreach (var (id, c) in Collections)
        {
            copy.Collections[id] = (c.Structure, new Dictionary<string, Hole>(c.Holes));
        }
        return copy;
    }
}

public partial class HubStore
{
    public Dictionary<string, DrillholeState> DrillholeStates { get; } = new() { ["0"] = new DrillholeState() };
    public string CurrentDrillholeState { get; set; } = "0";
    public Dictionary<string, (string Base, DrillholeState State)> DrillholeTransactions { get; } = new();
}

public class HolesService(HubStore store) : HoleService.HoleServiceBase
{
    private static RpcException NotFound(string what) => new(new Status(StatusCode.NotFound, what));

    private DrillholeState Transaction(TransactionId id) =>
        store.DrillholeTransactions.TryGetValue(id?.Id ?? "", out var t) ? t.State : throw NotFound($"Unknown transaction {id?.Id}");

    /// <summary>The state a request reads: its transaction's, else the state named, else the current one.</summary>
    private (Structure Structure, Dictionary<string, Hole> Holes) Collection(CollectionId collection, StateId state, TransactionId transaction)
    {
        var read = transaction != null ? Transaction(transaction)
            : store.DrillholeStates.GetValueOrDefault(string.IsNullOrEmpty(state?.Id) ? store.CurrentDrillholeState : state.Id) ?? throw NotFound($"Unknown state {state?.Id}");
        return read.Collections.TryGetValue(collection?.Id ?? "", out var c) ? c : throw NotFound($"Unknown collection {collection?.Id}");
    }

    private static string Key(DrillholeId id) => string.Join("/", id.Components) + "#" + id.Drillholeid;

    public override Task<GetCurrentStateResponse> GetCurrentState(GetCurrentStateRequest request, ServerCallContext context)
    {
        lock (store)
        {
            return Task.FromResult(new GetCurrentStateResponse { StateId = new StateId { Id = store.CurrentDrillholeState } });
        }
    }

    public override Task<BeginResponse> Begin(BeginRequest request, ServerCallContext context)
    {
        lock (store)
        {
            var from = store.DrillholeStates.GetValueOrDefault(request.StateId?.Id ?? "") ?? throw NotFound($"Unknown state {request.StateId?.Id}");
            var id = Guid.NewGuid().ToString();
            store.DrillholeTransactions[id] = (request.StateId.Id, from.Copy());
            return Task.FromResult(new BeginResponse { TransactionId = new TransactionId { Id = id, User = UsersService.IdOf(context) } });
        }
    }

    /// <summary>A refresh is required when another commit landed after the transaction began.</summary>
    public override Task<CommitResponse> Commit(CommitRequest request, ServerCallContext context)
    {
        lock (store)
        {
            var state = Transaction(request.TransactionId);
            var refresh = store.DrillholeTransactions[request.TransactionId.Id].Base != store.CurrentDrillholeState;
            store.DrillholeTransactions.Remove(request.TransactionId.Id);
            store.CurrentDrillholeState = Guid.NewGuid().ToString();
            store.DrillholeStates[store.CurrentDrillholeState] = state;
            return Task.FromResult(new CommitResponse { StateId = new StateId { Id = store.CurrentDrillholeState }, RefreshRequired = refresh });
        }
    }

    public override Task<NewCollectionResponse> NewCollection(NewCollectionRequest request, ServerCallContext context)
    {
        lock (store)
        {
            var id = Guid.NewGuid().ToString();
            Transaction(request.TransactionId).Collections[id] = (request.Structure ?? new Structure(), new Dictionary<string, Hole>());
            return Task.FromResult(new NewCollectionResponse { CollectionId = new CollectionId { Id = id, Filename = request.Name } });
        }
    }

    /// <summary>Metadata first, then the structure, then the holes, each replacing the hole with its id.</summary>
    public override async Task<PublishHolesStreamResponse> PublishHolesStream(IAsyncStreamReader<PublishHolesStreamRequest> requestStream, ServerCallContext context)
    {
        PublishHolesStreamRequest.Types.Metadata metadata = null;
        while (await requestStream.MoveNext())
        {
            var message = requestStream.Current;
            lock (store)
            {
                if (message.Metadata != null)
                {
                    metadata = message.Metadata;
                    Collection(metadata.CollectionId, null, metadata.TransactionId);
                    continue;
                }
                var collection = metadata == null ? throw new RpcException(new Status(StatusCode.InvalidArgument, "Metadata must come first"))
                    : Collection(metadata.CollectionId, null, metadata.TransactionId);
                if (message.StructureInfo != null)
                {
                    Transaction(metadata.TransactionId).Collections[metadata.CollectionId.Id] = (message.StructureInfo.Structure, collection.Holes);
                }
                foreach (var hole in message.HoleData?.Holes ?? Enumerable.Empty<Hole>())
                {
                    collection.Holes[Key(hole.Id ?? new DrillholeId())] = hole;
                }
            }
        }
        return new PublishHolesStreamResponse();
    }

    public override Task<GetCollectionStructureResponse> GetCollectionStructure(GetCollectionStructureRequest request, ServerCallContext context)
    {
        lock (store)
        {
            return Task.FromResult(new GetCollectionStructureResponse { Structure = Collection(request.CollectionId, request.StateId, request.TransactionId).Structure });
        }
    }

    public override async Task FetchHoles(FetchHolesRequest request, IServerStreamWriter<FetchHolesResponse> responseStream, ServerCallContext context)
    {
        FetchHolesResponse response;
        lock (store)
        {
            var collection = Collection(request.CollectionId, request.StateId, request.TransactionId);
            response = new FetchHolesResponse { Structure = collection.Structure };
            response.Holes.AddRange(collection.Holes.Values);
        }
        await responseStream.WriteAsync(response);
    }
}
