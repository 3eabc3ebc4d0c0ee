/*
 * Two-value choice for where a cache directory path is rooted.
 */
namespace BrabeNix.Authentication
{
	public enum CacheDirectoryLocation
	{
		LocalAppData,
		Absolute
	}
}
