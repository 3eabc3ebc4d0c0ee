/*
 * In-memory string store held only for the service's lifetime; storing an existing key overwrites
 * its value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.KeyValueStorage
{
	public class KeyValueStorageService : IKeyValueStorageService
	{
		public Task StoreKeyValueAsync(string key, string value)
		{
			_keyValueStorage[key] = value;
			return Task.CompletedTask;
		}

		public Task<string> GetKeyValueAsync(string key)
		{
			// A missing key returns an empty string, not null.
			return Task.FromResult(_keyValueStorage.TryGetValue(key, out var value) ? value : "");
		}

		private Dictionary<string, string> _keyValueStorage = new Dictionary<string, string>();
    }
}
