// Stand-in for the sign-in service behind IAuthenticationService, which cannot be had here.
// It signs in the user its settings name and hands out an unsigned token whose payload names
// that user (the hub stand-in reads it); it raises AuthenticationStatusChanged on login and logout.
using System;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeNix.Authentication.StandIn
{
	public class StandInAuthenticationService : IAuthenticationService
	{
		private readonly StandInAuthenticationSettings _settings;

		public StandInAuthenticationService(StandInAuthenticationSettings settings)
		{
			_settings = settings;
		}

		public event EventHandler<AuthenticationStatusChangedEventArgs>? AuthenticationStatusChanged;

		public AuthenticationStatus? AuthenticationStatus { get; private set; }

		private bool SignedIn => AuthenticationStatus?.IsAuthenticated == true;

		public Task StartAsync()
		{
			if (AuthenticationStatus == null)
			{
				AuthenticationStatus = new AuthenticationStatus(DateTimeOffset.UtcNow, false, null, null);
			}
			return Task.CompletedTask;
		}

		public Task<bool> LoginAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null)
		{
			// Without a prompt there is no cached account to sign in silently.
			if (!SignedIn && allowManualLogin)
			{
				SetStatus(new AuthenticationStatus(DateTimeOffset.UtcNow, true, _settings.UserId, _settings.Username), true);
			}
			return Task.FromResult(SignedIn);
		}

		public Task LogoutAsync()
		{
			SetStatus(new AuthenticationStatus(DateTimeOffset.UtcNow, false, null, null), false);
			return Task.CompletedTask;
		}

		public async Task<string?> GetAccessTokenAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null)
		{
			if (!await LoginAsync(allowManualLogin, cancellationToken))
			{
				return null;
			}
			// header.payload. with no signature; the payload carries the user's id and name.
			var header = Encode("{\"alg\":\"none\",\"typ\":\"JWT\"}");
			var payload = Encode($"{{\"sub\":\"{_settings.UserId}\",\"name\":\"{_settings.Username}\"}}");
			return header + "." + payload + ".";
		}

		public async Task<ClaimsPrincipal?> GetClaimsAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null)
		{
			if (!await LoginAsync(allowManualLogin, cancellationToken))
			{
				return null;
			}
			var identity = new ClaimsIdentity(new[]
			{
				new Claim(ClaimTypes.NameIdentifier, _settings.UserId),
				new Claim(ClaimTypes.Name, _settings.Username ?? ""),
			}, "StandIn");
			return new ClaimsPrincipal(identity);
		}

		public async Task<string?> GetUserIdAsync(bool allowManualLogin = true, CancellationToken? cancellationToken = null)
		{
			return await LoginAsync(allowManualLogin, cancellationToken) ? _settings.UserId : null;
		}

		private void SetStatus(AuthenticationStatus status, bool isManualLogin)
		{
			AuthenticationStatus = status;
			AuthenticationStatusChanged?.Invoke(this, new AuthenticationStatusChangedEventArgs(status, isManualLogin));
		}

		private static string Encode(string json)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}
	}
}
