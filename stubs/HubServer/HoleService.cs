// Hub stand-in: the drillhole HoleService. Collections (name, description, structure, holes) live
// in states; Begin opens a transaction on a copy of a state, NewCollection and PublishHolesStream
// change the copy, and Commit makes it the new current state.
using Grpc.Core;
using Lanbedex.Drillhole.V2;

namespace HubServer;

public partial class HubStore
{
    public HoleService.State Drillholes { get; } = new();
}

public class HoleService(HubStore store) : Lanbedex.Drillhole.V2.HoleService.HoleServiceBase
{
    /// <summary>The committed states by id, the open transactions, the current state.</summary>
    public class State
    {
        public readonly Dictionary<string, Dictionary<string, StoredCollection>> States = new() { ["0"] = new() };
        public readonly Dictionary<string, Transaction> Transactions = new();
        public string Current = "0";
    }

    public class StoredCollection
    {
        public string Name = "", Description = "";
        public Structure Structure;
        /// <summary>Holes by their id components, in the order first published.</summary>
        public Dictionary<string, Hole> Holes = new();

        public StoredCollection Copy() => new() { Name = Name, Description = Description, Structure = Structure, Holes = new(Holes) };
    }

    public class Transaction
    {
        public string BaseState;
        public Dictionary<string, StoredCollection> Collections;
    }

    private State S => store.Drillholes;
    private object Lock => store.Drillholes;

    public override Task<GetCurrentStateResponse> GetCurrentState(GetCurrentStateRequest request, ServerCallContext context)
    {
        lock (Lock)
        {
            return Task.FromResult(new GetCurrentStateResponse { StateId = new StateId { Id = S.Current } });
        }
    }

    public override Task<BeginResponse> Begin(BeginRequest request, ServerCallContext context)
    {
        lock (Lock)
        {
            var state = S.States.GetValueOrDefault(request.StateId?.Id ?? "") ?? throw NotFound("state", request.StateId?.Id);
            var id = Guid.NewGuid().ToString();
            S.Transactions[id] = new Transaction { BaseState = request.StateId.Id, Collections = state.ToDictionary(c => c.Key, c => c.Value.Copy()) };
            return Task.FromResult(new BeginResponse { TransactionId = new TransactionId { Id = id } });
        }
    }

    /// <summary>A refresh is required when another commit came after the transaction's state.</summary>
    public override Task<CommitResponse> Commit(CommitRequest request, ServerCallContext context)
    {
        lock (Lock)
        {
            var transaction = Open(request.TransactionId);
            S.Transactions.Remove(request.TransactionId.Id);
            var refresh = transaction.BaseState != S.Current;
            S.Current = S.States.Count.ToString();
            S.States[S.Current] = transaction.Collections;
            return Task.FromResult(new CommitResponse { StateId = new StateId { Id = S.Current }, RefreshRequired = refresh });
        }
    }

    public override Task<NewCollectionResponse> NewCollection(NewCollectionRequest request, ServerCallContext context)
    {
        lock (Lock)
        {
            var id = Guid.NewGuid().ToString();
            Open(request.TransactionId).Collections[id] = new StoredCollection { Name = request.Name, Description = request.Description, Structure = request.Structure };
            return Task.FromResult(new NewCollectionResponse { CollectionId = new CollectionId { Id = id } });
        }
    }

    /// <summary>
    /// Reads the metadata, then the structure, then the holes; a hole replaces the collection's
    /// hole with the same id.
    /// </summary>
    public override async Task<PublishHolesStreamResponse> PublishHolesStream(IAsyncStreamReader<PublishHolesStreamRequest> requestStream, ServerCallContext context)
    {
        StoredCollection collection = null;
        while (await requestStream.MoveNext())
        {
            var message = requestStream.Current;
            lock (Lock)
            {
                switch (message.DataCase)
                {
                    case PublishHolesStreamRequest.DataOneofCase.Metadata:
                        collection = Open(message.Metadata.TransactionId).Collections.GetValueOrDefault(message.Metadata.CollectionId?.Id ?? "")
                            ?? throw NotFound("collection", message.Metadata.CollectionId?.Id);
                        break;
                    case PublishHolesStreamRequest.DataOneofCase.StructureInfo:
                        (collection ?? throw MetadataFirst()).Structure = message.StructureInfo.Structure;
                        break;
                    case PublishHolesStreamRequest.DataOneofCase.HoleData:
                        foreach (var hole in message.HoleData.Holes)
                        {
                            (collection ?? throw MetadataFirst()).Holes[string.Join("\u0001", hole.Id?.Components ?? new())] = hole;
                        }
                        break;
                }
            }
        }
        return new PublishHolesStreamResponse();
    }

    public override Task<GetCollectionStructureResponse> GetCollectionStructure(GetCollectionStructureRequest request, ServerCallContext context)
    {
        lock (Lock)
        {
            var collection = Find(request.CollectionId, request.StateId, request.TransactionId);
            return Task.FromResult(new GetCollectionStructureResponse { Structure = collection.Structure });
        }
    }

    /// <summary>Streams the holes, a hundred to a response, each response with the structure.</summary>
    public override async Task FetchHoles(FetchHolesRequest request, IServerStreamWriter<FetchHolesResponse> responseStream, ServerCallContext context)
    {
        List<Hole> holes;
        Structure structure;
        lock (Lock)
        {
            var collection = Find(request.CollectionId, request.StateId, request.TransactionId);
            holes = collection.Holes.Values.ToList();
            structure = collection.Structure;
        }
        foreach (var chunk in holes.Chunk(100))
        {
            var response = new FetchHolesResponse { Structure = structure };
            response.Holes.AddRange(chunk);
            await responseStream.WriteAsync(response);
        }
    }

    private StoredCollection Find(CollectionId collectionId, StateId stateId, TransactionId transactionId)
    {
        var collections = transactionId != null ? Open(transactionId).Collections
            : S.States.GetValueOrDefault(stateId?.Id ?? "") ?? throw NotFound("state", stateId?.Id);
        return collections.GetValueOrDefault(collectionId?.Id ?? "") ?? throw NotFound("collection", collectionId?.Id);
    }

    private Transaction Open(TransactionId id) =>
        S.Transactions.GetValueOrDefault(id?.Id ?? "") ?? throw NotFound("transaction", id?.Id);

    private static RpcException NotFound(string what, string id) => new(new Status(StatusCode.NotFound, $"Unknown {what} {id}"));

    private static RpcException MetadataFirst() => new(new Status(StatusCode.InvalidArgument, "The metadata must come first"));
}
