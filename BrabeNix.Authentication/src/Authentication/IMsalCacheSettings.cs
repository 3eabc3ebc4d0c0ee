/*
 * Read-only description of where the MSAL token cache file lives.
 */
namespace BrabeNix.Authentication
{
	public interface IMsalCacheSettings
	{
		CacheDirectoryLocation MsalCacheDirectoryLocation { get; }
		string MsalCacheDirectory { get; }
		string MsalCacheFileName { get; }
	}
}
