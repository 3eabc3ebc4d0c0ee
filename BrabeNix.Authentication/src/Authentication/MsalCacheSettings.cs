/*
 * Settable implementation of the cache settings, where Default builds a fresh instance on every
 * read, naming a fixed file in a fixed folder under local application data.
 */
namespace BrabeNix.Authentication
{
	public class MsalCacheSettings : IMsalCacheSettings
	{
		public CacheDirectoryLocation MsalCacheDirectoryLocation { get; set; }
		public string MsalCacheDirectory { get; set; }
		public string MsalCacheFileName { get; set; }
		public static MsalCacheSettings Default
		{
			get
			{
				return new MsalCacheSettings()
				{
					MsalCacheFileName = "msalcache.bin",
					MsalCacheDirectory = "Lanbedex",
					MsalCacheDirectoryLocation = CacheDirectoryLocation.LocalAppData
				};
			}
		}

	}

}
