using System.Threading.Tasks;

namespace BrabeNix.NexusSession.SessionPersistence
{
    /// <summary>
    /// Stores the session so it can be restored on a later start.
    /// </summary>
    public interface ISessionPersistenceService
    {
        /// <summary>
        /// Save the session to persistence.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        Task<bool> SaveAsync(PersistedSession session);

        /// <summary>
        /// Load the session from persistence.
        /// </summary>
        /// <returns></returns>
        Task<PersistedSession> LoadAsync();
    }
}
