/*
 * Declares an asynchronous lookup of project entries by project path and an existence check for
 * one path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.EntryService
{
    public interface IEntryService
    {
        Task<IEnumerable<ProjectEntry>> GetEntriesAsync(string projectPath);
        Task<bool> EntryExistsAsync(string projectPath);
    }
}
