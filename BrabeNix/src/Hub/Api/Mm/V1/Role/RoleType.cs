/*
 * Protobuf-generated tenant role types. Unknown is zero, so an unset role reads as Unknown rather
 * than as any real role.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Hub.Api.Mm.V1.Role {

  public enum RoleType {
    [pbr::OriginalName("ROLE_TYPE_UNKNOWN")] Unknown = 0,
    [pbr::OriginalName("ROLE_TYPE_TENANT_ADMIN")] TenantAdmin = 1,
    [pbr::OriginalName("ROLE_TYPE_TENANT_USER")] TenantUser = 2,
    [pbr::OriginalName("ROLE_TYPE_TENANT_GUEST")] TenantGuest = 3,
  }

}

#endregion Designer generated code
