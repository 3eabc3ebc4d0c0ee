// Hub stand-in: the gRPC services the SDK calls, on the generated service bases, over HubStore.
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Blob;
using Hub.Api.Mm.V1.Branch;
using Hub.Api.Mm.V1.CheckOut;
using Hub.Api.Mm.V1.Permission;
using Hub.Api.Mm.V1.Role;
using Hub.Api.Mm.V1.Publish;
using Hub.Api.Mm.V1.Session;
using Hub.Api.Mm.V1.Site;
using Hub.Api.Mm.V1.User;

namespace HubServer;

public class SessionsService(HubStore store) : Sessions.SessionsBase
{
    public override Task<OpenResponse> OpenSession(OpenRequest request, ServerCallContext context)
    {
        // The session's site, workspace and project must be known entities.
        foreach (var id in new[] { request.Site, request.Workspace, request.Project })
        {
            if (store.Obtain(new Reference { EntityId = id }) == null)
            {
                throw SitesService.NotFound(id);
            }
        }
        return Task.FromResult(new OpenResponse { SessionId = Guid.NewGuid().ToString() });
    }

    /// <summary>
    /// The applets, as URLs on this stand-in holding the session tags; the blob REST ones end in
    /// "/" so the SDK's relative "upload" and "download" resolve beneath them.
    /// </summary>
    public override Task<GetAppletsResponse> GetApplets(GetAppletsRequest request, ServerCallContext context)
    {
        var http = context.GetHttpContext().Request;
        var root = $"{http.Scheme}://{http.Host}";
        var response = new GetAppletsResponse();
        foreach (var name in new[] { "homepage", "attach-project", "project", "file-manager", "upload-file", "download-file" })
        {
            response.Applets[name] = $"{root}/applets/{name}/{{site_id}}/{{workspace_id}}/{{project_id}}";
        }
        response.Applets["blob-rest-upload"] = response.Applets["blob-rest-download"] = $"{root}/blob/{{site_id}}/";
        return Task.FromResult(response);
    }
}

public class SitesService(HubStore store) : Sites.SitesBase
{
    public override Task<SiteList> GetAll(Empty request, ServerCallContext context)
    {
        var response = new SiteList();
        response.Site.AddRange(store.Sites);
        return Task.FromResult(response);
    }

    public override Task<Info> GetInfo(Reference request, ServerCallContext context)
    {
        var site = store.Obtain(request)?.Entity ?? throw NotFound(request.EntityId);
        return Task.FromResult(new Info { Name = site.Metadata.Name, Description = site.Metadata.Description });
    }

    public static RpcException NotFound(string id) => new(new Status(StatusCode.NotFound, $"Unknown entity {id}"));
}

public class PublishService(HubStore store) : Publish.PublishBase
{
    /// <summary>Unknown references are left out of the reply.</summary>
    public override Task<ObtainResponse> Obtain(ObtainRequest request, ServerCallContext context)
    {
        var response = new ObtainResponse();
        response.Item.AddRange(request.Reference.Select(store.Obtain).Where(e => e != null));
        return Task.FromResult(response);
    }

    public override Task<InfoResponse> Info(ObtainRequest request, ServerCallContext context)
    {
        var response = new InfoResponse();
        response.Item.AddRange(request.Reference.Select(store.Info).Where(e => e != null));
        return Task.FromResult(response);
    }

    public override Task<Reference> Publish(PublishRequest request, ServerCallContext context)
    {
        return Task.FromResult(store.Publish(request.Head, request.Entity, UsersService.IdOf(context)));
    }

    public override Task<BulkPublishResponse> BulkPublish(BulkPublishRequest request, ServerCallContext context)
    {
        var response = new BulkPublishResponse();
        response.References.AddRange(request.PublishRequests.Select(r => store.Publish(r.Head, r.Entity, UsersService.IdOf(context))));
        return Task.FromResult(response);
    }
}

public class BranchesService(HubStore store) : Branches.BranchesBase
{
    public override Task<BranchList> GetBranches(Reference request, ServerCallContext context)
    {
        // Each entity has one branch.
        _ = store.Obtain(new Reference { EntityId = request.EntityId }) ?? throw SitesService.NotFound(request.EntityId);
        var response = new BranchList();
        response.Item.Add(new Branch());
        return Task.FromResult(response);
    }
}

public class BlobService(HubStore store) : Blob.BlobBase
{
    private const int ChunkSize = 64 * 1024;

    public override async Task PullBlob(BlobPullRequest request, IServerStreamWriter<BlobChunk> responseStream, ServerCallContext context)
    {
        if (!store.Blobs.TryGetValue(request.Id.Id, out var data))
        {
            throw new RpcException(new Status(StatusCode.NotFound, $"Unknown blob {request.Id.Id}"));
        }
        for (var offset = 0; offset < data.Length; offset += ChunkSize)
        {
            await responseStream.WriteAsync(new BlobChunk { Data = ByteString.CopyFrom(data, offset, Math.Min(ChunkSize, data.Length - offset)) });
        }
    }

    public override async Task<BlobPushResponse> PushBlobToStream(IAsyncStreamReader<BlobPushRequest> requestStream, ServerCallContext context)
    {
        using var data = new MemoryStream();
        string id = null;
        while (await requestStream.MoveNext())
        {
            id ??= requestStream.Current.Id.Id;
            requestStream.Current.Data.WriteTo(data);
        }
        store.Blobs[id ?? ""] = data.ToArray();
        return new BlobPushResponse();
    }

    public override Task<GetBlobInfoBatchedResponse> GetBlobInfoBatched(GetBlobInfoBatchedRequest request, ServerCallContext context)
    {
        var response = new GetBlobInfoBatchedResponse();
        foreach (var blob in request.BlobReference)
        {
            if (store.Blobs.TryGetValue(blob.Id, out var data))
            {
                response.BlobInfo.Add(new BlobInfo { Size = (ulong)data.Length });
            }
        }
        return Task.FromResult(response);
    }
}

public class UsersService(HubStore store) : Users.UsersBase
{
    public static string IdOf(ServerCallContext context) => ((SeedUser)context.UserState["user"]).Id;

    public override Task<User> GetCurrentUser(Empty request, ServerCallContext context)
    {
        return Task.FromResult(ToUser((SeedUser)context.UserState["user"]));
    }

    /// <summary>Unknown users are left out of the reply.</summary>
    public override Task<GetUsersResponse> GetUsers(GetUsersRequest request, ServerCallContext context)
    {
        var response = new GetUsersResponse();
        response.User.AddRange(request.UserId.Select(u => store.Users.GetValueOrDefault(u.Id)).Where(u => u != null).Select(ToUser));
        return Task.FromResult(response);
    }

    private static User ToUser(SeedUser user) => new() { Id = new UserId { Id = user.Id }, DisplayName = user.Name ?? "", Email = user.Email ?? "" };
}

/// <summary>Check-outs, one per entity, held by the user who checked it out.</summary>
public class CheckOutsService(HubStore store) : CheckOutService.CheckOutServiceBase
{
    private Dictionary<string, CheckOut> _checkOuts => store.CheckOuts;

    private Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.Entity Named(string id) =>
        new() { EntityId = id, EntityName = store.Obtain(new Reference { EntityId = id })?.Entity.Metadata?.Name ?? "" };

    /// <summary>The caller's own check-out may be checked in and published on; another's not.</summary>
    private static CheckOut AsSeenBy(CheckOut checkOut, string userId)
    {
        var seen = checkOut.Clone();
        seen.CanCheckIn = seen.CanPublish = checkOut.UserId == userId;
        return seen;
    }

    public override Task<CheckOutEntitiesResponse> CheckOutEntities(CheckOutEntitiesRequest request, ServerCallContext context)
    {
        var user = UsersService.IdOf(context);
        var response = new CheckOutEntitiesResponse();
        lock (_checkOuts)
        {
            foreach (var id in request.EntityIds)
            {
                if (_checkOuts.TryGetValue(id, out var held) && held.UserId != user)
                {
                    throw new RpcException(new Status(StatusCode.FailedPrecondition, $"{id} is checked out by another user"));
                }
                _checkOuts[id] = new CheckOut { EntityId = id, UserId = user, Comment = request.Comment, CheckedOutOn = Timestamp.FromDateTime(DateTime.UtcNow) };
                response.CheckOuts.Add(AsSeenBy(_checkOuts[id], user));
                store.Notify(id, user, new() { CheckedOut = new() { Comment = request.Comment, Entities = { Named(id) } } });
            }
        }
        return Task.FromResult(response);
    }

    public override Task<CheckInEntitiesResponse> CheckInEntities(CheckInEntitiesRequest request, ServerCallContext context)
    {
        var user = UsersService.IdOf(context);
        var response = new CheckInEntitiesResponse();
        lock (_checkOuts)
        {
            foreach (var id in request.EntityIds)
            {
                if (_checkOuts.TryGetValue(id, out var held) && held.UserId == user)
                {
                    _checkOuts.Remove(id);
                    response.EntityIds.Add(id);
                    store.Notify(id, user, new() { CheckedIn = new() { Comment = held.Comment, Entities = { Named(id) } } });
                }
            }
        }
        return Task.FromResult(response);
    }

    public override Task<GetCheckOutsResponse> GetCheckOuts(GetCheckOutsRequest request, ServerCallContext context)
    {
        var user = UsersService.IdOf(context);
        var response = new GetCheckOutsResponse();
        lock (_checkOuts)
        {
            response.CheckOuts.AddRange(request.EntityIds.Where(_checkOuts.ContainsKey).Select(id => AsSeenBy(_checkOuts[id], user)));
        }
        return Task.FromResult(response);
    }
}

/// <summary>Each seeded user's one role; an unknown user has the Unknown role.</summary>
public class RolesService(HubStore store) : RoleService.RoleServiceBase
{
    public override Task<GetUserRolesResponse> GetUserRoles(GetUserRolesRequest request, ServerCallContext context)
    {
        var response = new GetUserRolesResponse();
        foreach (var userId in request.UserIds)
        {
            var role = store.Users.TryGetValue(userId.Id, out var user) ? System.Enum.Parse<RoleType>(user.Role, true) : RoleType.Unknown;
            response.UserRoles.Add(new UserRole { Role = new Role { RoleType = role } });
        }
        return Task.FromResult(response);
    }
}

/// <summary>A privilege is held where the seed grants it to the user on the object.</summary>
public class PermissionsService(HubStore store) : Permissions.PermissionsBase
{
    private IEnumerable<Permission> Held(string userId) =>
        (store.Users.GetValueOrDefault(userId ?? "")?.Grants ?? new()).Select(g => new Permission
        {
            Subject = new Subject { UserId = new UserId { Id = userId } },
            Object = new Hub.Api.Mm.V1.Permission.Object { ObjectId = g.Object },
            Privilege = System.Enum.Parse<Permission.Types.Privilege>(g.Privilege, true),
        });

    // A tenant administrator holds every privilege on every object; anyone else what the seed grants.
    private bool Allowed(Permission p) =>
        (store.Users.TryGetValue(p.Subject?.UserId?.Id ?? "", out var user) && System.Enum.Parse<RoleType>(user.Role, true) == RoleType.TenantAdmin)
        || Held(p.Subject?.UserId?.Id).Any(h => h.Object.ObjectId == p.Object?.ObjectId && h.Privilege == p.Privilege);

    public override Task<BoolValue> Check(Permission request, ServerCallContext context)
    {
        return Task.FromResult(new BoolValue { Value = Allowed(request) });
    }

    public override Task<BatchCheckResponse> BatchCheck(BatchCheckRequest request, ServerCallContext context)
    {
        var response = new BatchCheckResponse();
        response.CheckResults.AddRange(request.PermissionList.Permission.Select(p => new CheckResult { Permission = p, Allowed = Allowed(p) }));
        return Task.FromResult(response);
    }

    public override Task<PermissionList> GetPermissionsBySubject(Subject request, ServerCallContext context)
    {
        var response = new PermissionList();
        response.Permission.AddRange(Held(request.UserId?.Id));
        return Task.FromResult(response);
    }
}
