using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeNix.Authentication;
using BrabeNix.NexusBackendComms;
using Hub.Api.Mm.V1.Permission;
using Hub.Api.Mm.V1.Role;
using System.Collections.Immutable;

namespace BrabeNix.PermissionsManager
{
    /// <summary>
    /// Service that manages permission checks for objects in the Nexus platform.
    /// </summary>
    public class PermissionsManager : IPermissionsManager
    {
        private readonly IAuthenticationService _authService;
        private readonly INexusCommsService _nexusCommsService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionsManager"/> class.
        /// </summary>
        /// <param name="authService">The authentication service.</param>
        /// <param name="nexusCommsService">The Nexus communications service.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="authService"/> or <paramref name="nexusCommsService"/> is <c>null</c>.</exception>
        public PermissionsManager(
            IAuthenticationService authService,
            INexusCommsService nexusCommsService
            )
        {
            _authService = authService ?? throw new ArgumentNullException(nameof(authService));
            _nexusCommsService = nexusCommsService ?? throw new ArgumentNullException(nameof(nexusCommsService));
        }

        /// <summary>
        /// Runs before every other check, so an unauthenticated caller gets
        /// InvalidOperationException even when the arguments are also invalid.
        /// </summary>
        private void EnsureAuthenticated()
        {
            if (!_authService.AuthenticationStatus.IsAuthenticated)
            {
                throw new InvalidOperationException("Not authenticated.");
            }
        }

        /// <summary>
        /// Runs after the authentication check; a signed-in user whose project is not linked fails
        /// here before any argument is validated.
        /// </summary>
        private void EnsureConnected()
        {
            if (!_nexusCommsService.Connected)
            {
                throw new InvalidOperationException("Not connected, project may not be linked.");
            }
        }

        /// <summary>
        /// Checks if a user has the specified privilege for a single object.
        /// </summary>
        /// <param name="objectId">The ID of the object to check.</param>
        /// <param name="privilegeType">The privilege type to check (Read, Write, or Delete).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the operation.</param>
        /// <returns>A task containing <c>true</c> if the user has the privilege; otherwise, <c>false</c>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the user is not authenticated or not connected.</exception>
        public async Task<bool> CheckObjectPermissionAsync(
            string objectId,
            Permission.Types.Privilege privilegeType,
            string userId = null,
            CancellationToken cancellationToken = default)
        {
            EnsureAuthenticated();
            EnsureConnected();

            // Validate parameters (fail-fast)
            if (string.IsNullOrWhiteSpace(objectId))
            {
                throw new ArgumentException("Object ID cannot be null or empty.", nameof(objectId));
            }

            // Validate privilege type
            if (privilegeType == Permission.Types.Privilege.Unknown)
            {
                throw new ArgumentException("Privilege type cannot be Unknown.", nameof(privilegeType));
            }

            // Validate privilege type is a defined enum value
            if (!Enum.IsDefined(typeof(Permission.Types.Privilege), privilegeType))
            {
                throw new ArgumentOutOfRangeException(nameof(privilegeType), "Invalid privilege type.");
            }

            // Validate userId if provided
            if (userId != null && string.IsNullOrWhiteSpace(userId))
            {
                throw new ArgumentException("User ID cannot be empty or whitespace when provided.", nameof(userId));
            }

            // A null userId means "the signed-in user"; only a null value reaches this branch,
            // because an empty or whitespace value has already thrown.
            string resolvedUserId = string.IsNullOrWhiteSpace(userId)
                ? await _authService.GetUserIdAsync(allowManualLogin: true, cancellationToken)
                : userId;

            // Make API call to check permissions
            return await _nexusCommsService.CheckObjectPermissionAsync(objectId, privilegeType, resolvedUserId);
        }

        /// <summary>
        /// Checks if a user has the specified privilege for multiple objects.
        /// </summary>
        /// <param name="objectIds">The IDs of the objects to check.</param>
        /// <param name="privilegeType">The privilege type to check (Read, Write, or Delete).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the operation.</param>
        /// <returns>
        /// A task containing a dictionary where the key is the object ID and the value indicates whether
        /// the user has the specified privilege for that object.
        /// </returns>
        /// <exception cref="InvalidOperationException">Thrown when the user is not authenticated or not connected.</exception>
        public async Task<Dictionary<string, bool>> CheckObjectsPermissionsAsync(
            string[] objectIds,
            Permission.Types.Privilege privilegeType,
            string userId = null,
            CancellationToken cancellationToken = default)
        {
            // Unlike the single-object overload, this one accepts an Unknown or undefined
            // privilege and passes it on unchanged.
            EnsureAuthenticated();
            EnsureConnected();
            // Blank and duplicate IDs are dropped here only to decide whether anything is left to
            // check; for example {"a", "", "a"} becomes {"a"}.
            var ids = objectIds?.Where(id => !string.IsNullOrWhiteSpace(id)).Distinct().ToArray()
                ?? throw new ArgumentNullException(nameof(objectIds));

            if (userId != null && string.IsNullOrWhiteSpace(userId))
            {
                throw new ArgumentException("User ID cannot be empty or whitespace when provided.", nameof(userId));
            }

            // The user ID is resolved before the empty check, so an empty list can still trigger a
            // user lookup.
            string resolvedUserId = string.IsNullOrWhiteSpace(userId)
                ? await _authService.GetUserIdAsync(allowManualLogin: true, cancellationToken)
                : userId;

            // Early return for empty lists
            if (ids.Length == 0)
            {
                return new Dictionary<string, bool>();
            }

            // The raw objectIds array is sent, not the filtered ids, so blanks and duplicates
            // still reach the comms service and its dictionary may hold keys the caller did not
            // ask about.
            return await _nexusCommsService.CheckObjectsPermissionsAsync(objectIds, privilegeType, resolvedUserId);

        }


        /// <summary>
        /// Returns one entry per distinct non-blank ID. A tenant administrator gets every flag true
        /// without any per-object call; a privilege that was not requested is reported as false.
        /// </summary>
        public async Task<Dictionary<string, PermissionResult>> CheckObjectsPermissionsAsync(
            string[] objectIds,
            Permission.Types.Privilege[] privilegeTypes,
            string userId = null,
            CancellationToken cancellationToken = default)
        {
            EnsureAuthenticated();
            EnsureConnected();

            // Validate parameters
            var ids = objectIds?.Where(id => !string.IsNullOrWhiteSpace(id)).Distinct().ToArray()
                ?? throw new ArgumentNullException(nameof(objectIds));

            if (privilegeTypes == null)
            {
                throw new ArgumentNullException(nameof(privilegeTypes));
            }

            if (userId != null && string.IsNullOrWhiteSpace(userId))
            {
                throw new ArgumentException("User ID cannot be empty or whitespace when provided.", nameof(userId));
            }

            // Get userId if not provided
            string uid = string.IsNullOrWhiteSpace(userId)
                ? await _authService.GetUserIdAsync(allowManualLogin: true, cancellationToken)
                : userId;

            // Early return for empty lists
            if (ids.Length == 0)
            {
                return new Dictionary<string, PermissionResult>();
            }



            // Check if user is TenantAdmin - they get all permissions granted
            UserRole userRole = (await _nexusCommsService.GetUserRolesAsync(new string[] { uid })).First();
            // This uses only the first role returned for the user. If the role list is empty,
            // First throws InvalidOperationException.
            bool isAdminUser = userRole.Role.RoleType == RoleType.TenantAdmin;

            Dictionary<string, PermissionResult> permissionDict = new Dictionary<string, PermissionResult>();

            // Each distinct privilege causes one call through the single-privilege overload, and
            // these calls run concurrently.
            if (!isAdminUser)
            {
                // Execute checks in parallel
                var tasks = privilegeTypes
                    .Distinct().ToArray()
                    .Select(privilegeType => CheckObjectsPermissionsAsync(
                        ids,
                        privilegeType,
                        uid,
                        cancellationToken)
                        .ContinueWith(t => new { PrivilegeType = privilegeType, Result = t.Result }, cancellationToken)).ToArray();

                // Wait for all checks to complete
                var results = await Task.WhenAll(tasks);


                // Create lookup dictionaries for each privilege type
                Dictionary<string, bool> readDict = new Dictionary<string, bool>();
                // An unrequested privilege keeps its empty dictionary, so its flag reads false for
                // every ID.
                Dictionary<string, bool> writeDict = new Dictionary<string, bool>();
                Dictionary<string, bool> deleteDict = new Dictionary<string, bool>();
                Dictionary<string, bool> manageDict = new Dictionary<string, bool>();

                // Privileges other than Read, Write, Delete and Manage are queried but their
                // results are ignored here.
                foreach (var result in results)
                {
                    if (result.PrivilegeType == Permission.Types.Privilege.Read)
                        readDict = result.Result;
                    else if (result.PrivilegeType == Permission.Types.Privilege.Write)
                        writeDict = result.Result;
                    else if (result.PrivilegeType == Permission.Types.Privilege.Delete)
                        deleteDict = result.Result;
                    else if (result.PrivilegeType == Permission.Types.Privilege.Manage)
                        manageDict = result.Result;
                }

                // Combine all results
                foreach (var id in ids)
                {
                    // An ID missing from the service's answer counts as denied.
                    bool canRead = readDict.TryGetValue(id, out var readResult) && readResult;
                    bool canWrite = writeDict.TryGetValue(id, out var writeResult) && writeResult;
                    bool canDelete = deleteDict.TryGetValue(id, out var deleteResult) && deleteResult;
                    bool canManage = manageDict.TryGetValue(id, out var manageResult) && manageResult;
                    permissionDict[id] = new PermissionResult(canRead, canWrite, canDelete, canManage);
                }
            }
            // Ensure all requested IDs have entries (fill in false for missing ones)
            foreach (var id in ids)
            {
                // For non-admins every ID is already filled in by the loop above, so this loop
                // only fills the all-true admin entries.
                if (!permissionDict.ContainsKey(id))
                {
                    permissionDict[id] = new PermissionResult(canRead: isAdminUser, canWrite: isAdminUser, canDelete: isAdminUser, canManage: isAdminUser);
                }
            }

            return permissionDict;
        }

        /// <summary>
        /// Derives flags from every permission held by the subject, fetched in one call, rather
        /// than asking per object. Like the overload above, it grants everything to a tenant
        /// administrator.
        /// </summary>
        public async Task<Dictionary<string, PermissionResult>> GetObjectsPermissionsAsync(
            string[] objectIds,
            string userId = null,
            CancellationToken cancellationToken = default)
        {
            // In this method the empty check comes before user resolution, so an empty list makes
            // no user lookup.
            EnsureAuthenticated();
            EnsureConnected();

            // Validate parameters
            string[] ids = objectIds?.Where(id => !string.IsNullOrWhiteSpace(id))?.Distinct()?.ToArray()
                ?? throw new ArgumentNullException(nameof(objectIds));

            if (userId != null && string.IsNullOrWhiteSpace(userId))
            {
                throw new ArgumentException("User ID cannot be empty or whitespace when provided.", nameof(userId));
            }

            // Early return for empty lists
            if (ids.Length == 0)
            {
                return new Dictionary<string, PermissionResult>();
            }
            // Get userId if not provided
            string uid = string.IsNullOrWhiteSpace(userId)
                ? await _authService.GetUserIdAsync(allowManualLogin: true, cancellationToken)
                : userId;


            // Check if user is TenantAdmin - they get all permissions granted
            UserRole userRole = (await _nexusCommsService.GetUserRolesAsync(new string[] { uid })).First();
            bool isAdminUser = userRole.Role.RoleType == RoleType.TenantAdmin;

            var result = new Dictionary<string, PermissionResult>();

            if (!isAdminUser)
            {
                // The fetch returns all of the subject's permissions; the filtering to the
                // requested IDs happens locally.
                PermissionList permissions = await _nexusCommsService.GetPermissionsBySubjectAsync(uid);
                // A null list or null Permission field is treated as a protocol error, not as "no
                // permissions".
                if (permissions == null || permissions.Permission is null)
                {
                    throw new InvalidOperationException("Invalid response from permissions API.");
                }

                // Create a HashSet for O(1) lookups when filtering
                var idSet = ids.Length <= 10 ? (IEnumerable<string>)ids : ids.ToImmutableHashSet();
                
                // Filter permissions to only those for the requested object IDs
                var filteredPermissions = permissions.Permission
                    .Where(p => p?.Object?.ObjectId != null && idSet.Contains(p.Object.ObjectId));

                // Group permissions by ObjectId and calculate PermissionResult for each object
                result = filteredPermissions
                    .GroupBy(p => p.Object.ObjectId)
                    .ToDictionary(
                        g => g.Key,
                        g => 
                        {
                            // Any single grant of a privilege on the object is enough; grants are
                            // not combined or negated.
                            bool canRead = g.Any(p => p.Privilege == Permission.Types.Privilege.Read);
                            bool canWrite = g.Any(p => p.Privilege == Permission.Types.Privilege.Write);
                            bool canDelete = g.Any(p => p.Privilege == Permission.Types.Privilege.Delete);
                            bool canManage = g.Any(p => p.Privilege == Permission.Types.Privilege.Manage);
                            return new PermissionResult(canRead, canWrite, canDelete, canManage);
                        });
            }

            // Ensure all requested IDs have entries (fill in false for missing ones, no permissions granted)
            foreach (var id in ids)
            {
                // Objects with no matching permission entries get all-false flags for non-admins
                // and all-true flags for admins.
                if (!result.ContainsKey(id))
                {
                    result[id] = new PermissionResult(canRead: isAdminUser, canWrite: isAdminUser, canDelete: isAdminUser, canManage: isAdminUser);
                }
            }

            return result;
        }

        /// <summary>
        /// An immutable set of four flags; every flag is false for an object with no grants.
        /// </summary>
        public class PermissionResult
        {
            public bool CanRead { get; }

            public bool CanWrite { get; }
            public bool CanDelete { get; }
            public bool CanManage { get; }

            public PermissionResult(bool canRead, bool canWrite, bool canDelete, bool canManage)
            {
                CanRead = canRead;
                CanWrite = canWrite;
                CanDelete = canDelete;
                CanManage = canManage;
            }

            public bool HasAnyPermission => CanRead || CanWrite || CanDelete || CanManage;
            /// <summary>
            /// True only when all four flags are set, which is the admin result.
            /// </summary>
            public bool HasFullAccess => CanRead && CanWrite && CanDelete && CanManage;
            public bool HasNoPermissions => !HasAnyPermission;

            public override string ToString()
            {
                return $"Read={CanRead}, Write={CanWrite}, Delete={CanDelete}, Manage={CanManage}";
            }
        }
    }


}
