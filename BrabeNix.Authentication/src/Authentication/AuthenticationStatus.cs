/*
 * Holds a snapshot of whether a user is signed in, who they are and when the snapshot was taken,
 * plus the event payload that carries a new snapshot and whether it came from an interactive
 * login.
 */
using System;

namespace BrabeNix.Authentication
{
	public class AuthenticationStatus
	{
		public bool IsAuthenticated { get; private set; }
		public string? UserId { get; private set; }
		public string? Username { get; private set; }
		/// <summary>
		/// Defaults to MinValue, so a status built with the parameterless constructor reads as
		/// unauthenticated, with no user and the earliest possible timestamp.
		/// </summary>
		public DateTimeOffset TimeStamp { get; private set; } = DateTimeOffset.MinValue;
		public AuthenticationStatus() { }
		public AuthenticationStatus(DateTimeOffset timeStamp, bool isAuthenticated, string? userid, string? username)
		{
			TimeStamp = timeStamp;
			IsAuthenticated = isAuthenticated;
			UserId = userid;
			Username = username;
		}
	}

	public class AuthenticationStatusChangedEventArgs : EventArgs
	{
		public AuthenticationStatusChangedEventArgs(AuthenticationStatus authenticationStatus, bool isManualLogin)
		{
			AuthenticationStatus = authenticationStatus;
			IsManualLogin = isManualLogin;
		}
		public AuthenticationStatus AuthenticationStatus { get; }
		public bool IsManualLogin { get; }
	}

}
