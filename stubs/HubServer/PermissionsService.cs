// Hub stand-in: roles and permissions, as the seed file gives them to each user ("role": a
// RoleType name such as "TenantAdmin"; "permissions": the object ids and privileges granted).
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Hub.Api.Mm.V1.Permission;
using Hub.Api.Mm.V1.Role;

namespace HubServer;

public class PermissionsService(HubStore store) : Permissions.PermissionsBase
{
    /// <summary>The permissions the seed grants the subject; none for an unknown user.</summary>
    public override Task<PermissionList> GetPermissionsBySubject(Subject request, ServerCallContext context)
    {
        var list = new PermissionList();
        var user = store.Users.GetValueOrDefault(request.UserId?.Id ?? "");
        list.Permission.AddRange((user?.Permissions ?? new()).Select(p => new Permission
        {
            Subject = request,
            Object = new Hub.Api.Mm.V1.Permission.Object { ObjectId = p.Object },
            Privilege = System.Enum.Parse<Permission.Types.Privilege>(p.Privilege, true),
        }));
        return Task.FromResult(list);
    }

    public override async Task<BoolValue> Check(Permission request, ServerCallContext context)
    {
        return new BoolValue { Value = await Allowed(request, context) };
    }

    public override async Task<BatchCheckResponse> BatchCheck(BatchCheckRequest request, ServerCallContext context)
    {
        var response = new BatchCheckResponse();
        foreach (var permission in request.PermissionList?.Permission ?? new())
        {
            response.CheckResults.Add(new CheckResult { Permission = permission, Allowed = await Allowed(permission, context) });
        }
        return response;
    }

    private async Task<bool> Allowed(Permission permission, ServerCallContext context)
    {
        var granted = await GetPermissionsBySubject(permission.Subject ?? new Subject(), context);
        return granted.Permission.Any(p => p.Object.ObjectId == permission.Object?.ObjectId && p.Privilege == permission.Privilege);
    }
}

public class RolesService(HubStore store) : RoleService.RoleServiceBase
{
    /// <summary>One role per user asked for, in order; an unknown user's role is Unknown.</summary>
    public override Task<GetUserRolesResponse> GetUserRoles(GetUserRolesRequest request, ServerCallContext context)
    {
        var response = new GetUserRolesResponse();
        response.UserRoles.AddRange(request.UserIds.Select(u => store.Users.GetValueOrDefault(u.Id)?.Role).Select(role => new UserRole
        {
            Role = new Role { RoleType = role == null ? RoleType.Unknown : System.Enum.Parse<RoleType>(role, true) },
        }));
        return Task.FromResult(response);
    }
}

/// <summary>A seeded grant: the object's id and the privilege's name ("Read", "Write", ...).</summary>
public class SeedPermission
{
    public string Object { get; set; }
    public string Privilege { get; set; }
}
