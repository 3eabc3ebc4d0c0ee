/*
 * Declares cancellable permission checks for one user over one or more object ids.
 */
using System.Threading;
using System.Threading.Tasks;
using Hub.Api.Mm.V1.Permission;
using System.Collections.Generic;

namespace BrabeNix.PermissionsManager
{
    public interface IPermissionsManager
    {
        Task<Dictionary<string, PermissionsManager.PermissionResult>> GetObjectsPermissionsAsync(string[] objectIds, string userId, CancellationToken cancellationToken);
        Task<bool> CheckObjectPermissionAsync(string objectId, Permission.Types.Privilege privilegeType, string userId, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike the single check, this takes several privileges at once and returns a
        /// PermissionResult per object id instead of a plain bool.
        /// </summary>
        Task<Dictionary<string, PermissionsManager.PermissionResult>> CheckObjectsPermissionsAsync(string[] objectIds, Permission.Types.Privilege[] privilegeTypes, string userId, CancellationToken cancellationToken);
    }
}
