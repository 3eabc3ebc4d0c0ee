/*
 * Read-only settings for a sign-in service: identity-provider identifiers, redirect targets,
 * requested scopes, token cache settings, and local port ranges as start-end pairs.
 */
using System.Collections.Generic;

namespace BrabeNix.Authentication
{
	public interface IAuthenticationServiceSettings
	{
		string ClientId { get; }
		string TenantId { get; }
		string Instance { get; }
		string Domain { get; }
		string Policy { get; }
		string MsalRedirectUri { get; }
		string NativeRedirectUri { get; }
		IEnumerable<(int start, int end)> LocalRedirectPortRanges { get; }
		IEnumerable<string> Scopes { get; }
		IMsalCacheSettings MsalCacheSettings { get; }
	}
}
