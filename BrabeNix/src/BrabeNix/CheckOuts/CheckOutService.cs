/*
 * Checks entities out and in through the comms service and reads their check-out records. Guids
 * are sent as strings. Returned check-outs are converted to CheckOutInfo, entries that fail
 * conversion are dropped, and each one's user id is resolved to full user details with a
 * GrpcUsersManager. Check-out and lookup share one internal path that differs only in the comms
 * call passed in. Each public batch method catches all exceptions, logs them when a logger was
 * given, and returns null for check-out or an empty sequence otherwise; the single-entity methods
 * wrap the batch ones.
 */
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.CheckOut;
using Microsoft.Extensions.Logging;
using BrabeNix.Authentication;
using BrabeNix.NexusBackendComms;
using BrabeNix.NexusSession;
using BrabeNix.UsersManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrabeNix.CheckOuts
{
    public class CheckOutService : ICheckOutService
    {
        private readonly IAuthenticationService _authService;
        private readonly INexusCommsService _nexusCommsService;
        private readonly ISessionService _sessionService;
        private readonly ILogger _logger;

        public CheckOutService(IAuthenticationService authService, INexusCommsService nexusCommsService, ISessionService sessionService, ILogger logger = null)
        {
            _authService = authService ?? throw new ArgumentNullException(nameof(authService));
            _nexusCommsService = nexusCommsService ?? throw new ArgumentNullException(nameof(nexusCommsService));
            _sessionService = sessionService ?? throw new ArgumentNullException(nameof(sessionService));
            // The logger is optional, and each log call uses ?. so a null logger just skips
            // logging.
            _logger = logger;
        }

        public async Task<IEnumerable<CheckOutInfo>> CheckOutEntitiesAsync(IEnumerable<Guid> entityIds, string comment)
        {
            try
            {
                return await GetCheckOutInfosInternalAsync(entityIds, (ids) => _nexusCommsService.CheckOutEntitiesAsync(ids, comment));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Error checking out entities: {EntityIds}", string.Join(", ", entityIds));
                // Null rather than empty marks a failed check-out, which is why
                // CheckOutEntityAsync uses ?. on the result.
                return null;
            }
        }

        public async Task<CheckOutInfo> CheckOutEntityAsync(Guid entityId, string comment)
        {
            var checkOutInfos = await CheckOutEntitiesAsync(new[] { entityId }, comment);
            return checkOutInfos?.FirstOrDefault();
        }

        public async Task<IEnumerable<Guid>> CheckInEntitiesAsync(IEnumerable<Guid> entityIds)
        {
            try
            {
                var idStrings = entityIds.Select(id => id.ToString()).ToArray();
                var res = await _nexusCommsService.CheckInEntitiesAsync(idStrings);
                // A null or empty reply gives an empty list. A reply id that isn't a Guid makes
                // Guid.Parse throw, and the catch turns that into an empty result too.
                if(res != null && res.Any())
                    return res.Select(id => Guid.Parse(id)).ToList();
                else
                    return Enumerable.Empty<Guid>();
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Error checking in entities: {EntityIds}", string.Join(", ", entityIds));
                return Enumerable.Empty<Guid>();
            }
        }

        public async Task<Guid?> CheckInEntityAsync(Guid entityId)
        {
            var checkInIds = await CheckInEntitiesAsync(new[] { entityId });
            // An empty result gives null, because the ids are lifted to Guid? before
            // FirstOrDefault runs.
            return checkInIds?.Cast<Guid?>().FirstOrDefault();
        }

        public async Task<IEnumerable<CheckOutInfo>> GetCheckOutInfosAsync(IEnumerable<Guid> entityIds)
        {
            try
            {
                return await GetCheckOutInfosInternalAsync(entityIds, (ids) => _nexusCommsService.GetCheckOutsAsync(ids));
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Error retrieving check-out info for entities: {EntityIds}", string.Join(", ", entityIds));
                return Enumerable.Empty<CheckOutInfo>();
            }
        }

        public async Task<CheckOutInfo> GetCheckOutInfoAsync(Guid entityId)
        {
            var checkOutInfos = await GetCheckOutInfosAsync(new[] { entityId });
            return checkOutInfos?.FirstOrDefault();
        }

        /// <summary>
        /// The func is the only difference between checking out and querying; ids are turned into
        /// strings before it is called.
        /// </summary>
        private async Task<IEnumerable<CheckOutInfo>> GetCheckOutInfosInternalAsync(IEnumerable<Guid> entityIds, Func<string[], Task<IEnumerable<Hub.Api.Mm.V1.CheckOut.CheckOut>>> getCheckOutsFunc)
        {
            var idStrings = entityIds.Select(id => id.ToString()).ToArray();
            var checkOuts = await getCheckOutsFunc(idStrings);

            if (checkOuts != null && checkOuts.Any())
            {
                // Null results from FromGrpcCheckOut are filtered out here, so the user lookup
                // below never sees a null entry.
                List<CheckOutInfo> checkOutInfos = checkOuts
                        .Select(CheckOutInfo.FromGrpcCheckOut)
                        .Where(co => co != null)
                        .ToList();

                // handle users to get them from their user ids
                using (var usersHandler = new GrpcUsersManager(_authService, _sessionService))
                {
                    // One user lookup per check-out starts at once and they run concurrently. If
                    // any lookup throws, WhenAll rethrows and the public caller's catch handles
                    // it.
                    var tasks = checkOutInfos.Select(async co =>
                    {
                        var user = await usersHandler.GetUserAsync(co.UserInfo.UserId.ToString());
                        co.UserInfo = UserInfo.FromGrpcUser(user);
                        return co;
                    });
                    // WhenAll keeps the input order, so the results line up with the filtered
                    // check-outs.
                    return await Task.WhenAll(tasks);
                }

            }
            else
            {
                return Enumerable.Empty<CheckOutInfo>();
            }
        }
    }
}
