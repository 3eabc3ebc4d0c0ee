/*
 * Contract for an asynchronous sign-in service: callers start it, then request a token, claims or
 * user id, each optionally allowed to prompt a manual login and cancellable; status changes come
 * through an event and the current-status property.
 */
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeNix.Authentication
{
	public interface IAuthenticationService
	{
		Task StartAsync();
		Task<string?> GetAccessTokenAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null);
		Task<ClaimsPrincipal?> GetClaimsAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null);
		Task<string?> GetUserIdAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null);
		Task<bool> LoginAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null);
		Task LogoutAsync();
		event EventHandler<AuthenticationStatusChangedEventArgs>? AuthenticationStatusChanged;
		AuthenticationStatus? AuthenticationStatus { get; }
	}
}
