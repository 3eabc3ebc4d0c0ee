/*
 * Stores a PersistedSession as indented JSON in one file, resolved through the file storage
 * service. Loading returns null when the file is absent or unreadable. Saving reports success as
 * true or false. Neither method throws: errors are logged when a logger was supplied, and both
 * return already-completed tasks.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using BrabeNix.FileStorage;

namespace BrabeNix.NexusSession.SessionPersistence
{
    public class FileSystemSessionPersistenceService : ISessionPersistenceService
    {
        IFileStorageService _fileStorageService;
        ILogger _logger;

        public FileSystemSessionPersistenceService(IFileStorageService fileStorageService, ILogger logger = null)
        {
            _fileStorageService = fileStorageService;
            _logger = logger;
        }

        /// <summary>
        /// Resolved again on every access, so the same location is used for the existence check,
        /// the read and the write.
        /// </summary>
        private string FilePath => _fileStorageService.GetLocalPath("persistedSession.json");

        public Task<PersistedSession> LoadAsync()
        {
            PersistedSession persistedSession = null;

            try
            {
                if (_fileStorageService.FileExists(FilePath))
                {
                    persistedSession = JsonConvert.DeserializeObject<PersistedSession>(_fileStorageService.ReadAllText(FilePath));
                }
            }
            catch (Exception ex)
            {
                // A read or parse failure yields null, just as a missing file does, so callers
                // cannot tell them apart.
                persistedSession = null;
                _logger?.LogError(ex, "Error loading persisted session");
            }

            return Task.FromResult(persistedSession);
        }

        public Task<bool> SaveAsync(PersistedSession session)
        {
            bool _bSaved = false;

            try
            {
                // Serialization and the write run on a pool thread, but the caller blocks until
                // they finish.
                Task task1 = Task.Run(() =>  
                {
                    string contentString = JsonConvert.SerializeObject(session, Formatting.Indented);
                    _fileStorageService.WriteAllText(FilePath, contentString);
                });

                // Failures surface here wrapped in an AggregateException, which the catch turns
                // into false.
                Task.WaitAll(task1);
                _bSaved = true;
            }
            catch (Exception ex)
            {
                _bSaved = false;
                _logger?.LogError(ex, "Error saving session");
            }
            return Task.FromResult(_bSaved);
        }
    }
}
