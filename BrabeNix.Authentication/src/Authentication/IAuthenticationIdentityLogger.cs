/*
 * Identity-model logger that also exposes whether personally identifiable information logging is
 * enabled.
 */
using Microsoft.IdentityModel.Abstractions;

namespace BrabeNix.Authentication
{
	public interface IAuthenticationIdentityLogger : IIdentityLogger
	{
		bool IsPiiLoggingEnabled { get; }
	}
}
