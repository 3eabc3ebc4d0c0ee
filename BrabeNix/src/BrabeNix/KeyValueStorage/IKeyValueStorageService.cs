/*
 * Declares asynchronous storing and reading of string values under string keys.
 */
using System.Threading.Tasks;

namespace BrabeNix.KeyValueStorage
{
    public interface IKeyValueStorageService
    {
        Task StoreKeyValueAsync(string key, string value);
        Task<string> GetKeyValueAsync(string key);
    }
}
