/*
 * Declares lookups of the current user, one user by id or several by ids, each taking a
 * cancellation token that defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;
using Hub.Api.Mm.V1.User;

namespace BrabeNix.UsersManager
{
    public interface IUsersManager
    {
        Task<User> GetCurrentUserAsync(CancellationToken cancellationToken = default);

        Task<User []> GetUsersAsync(string[] userIds, CancellationToken cancellationToken = default);

        Task<User> GetUserAsync(string userId, CancellationToken cancellationToken = default);
    }
}
