using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace BrabeNix.EntryService.AppSpecific
{
    /// <summary>
    /// Derives folder entries from the distinct locations of stored app-specific data; StartAsync
    /// must run first so the schema is migrated.
    /// </summary>
    public class SqliteAppSpecificFolderEntryService : IEntryService, IStartable
    {
        private NexusDataDbContext _dbContext;

        public SqliteAppSpecificFolderEntryService(NexusDataDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async System.Threading.Tasks.Task StartAsync()
        {
            await _dbContext.Database.MigrateAsync();
        }

        public async Task<IEnumerable<ProjectEntry>> GetEntriesAsync(string location)
        {
            var result = new List<ProjectEntry>();

            var locations = await _dbContext.AppSpecificDataEntries
                .Where(x => x.Location.StartsWith(location))
                .Select(x => x.Location)
                .Distinct()
                .ToListAsync();

            // Each stored location is cut to its first segment below the queried location, so
            // deeper entries collapse into one immediate child folder, and duplicates are dropped
            // after that cut. A sibling such as "plans2" also starts with "plans" and is left out.
            var locationParts = PathExtensions.GetPathParts(location);
            var folderNames = locations
                .Where(x => !string.IsNullOrEmpty(x) && PathExtensions.GetPathParts(x).Take(locationParts.Count).SequenceEqual(locationParts))
                .Select(x => PathExtensions.GetPathParts(PathExtensions.RemovePath(x, location)).FirstOrDefault())
                .Distinct()
                .Where(x => !string.IsNullOrEmpty(x));

            foreach (var folderName in folderNames)
            {
                // Folders carry no size or time here: zero length and the minimum timestamp stand
                // in for both.
                var objectInfo = new ObjectInfo(ObjectType.Folder, folderName, 0ul, DateTimeOffset.MinValue, null);
                result.Add(new ProjectEntry(PathExtensions.CombinePath(location, folderName), objectInfo));
            }

            return result;
        }

        public Task<bool> EntryExistsAsync(string projectPath)
        {
            // Always reports false, whatever the path.
            return Task.FromResult(result: false);
        }
    }
}
