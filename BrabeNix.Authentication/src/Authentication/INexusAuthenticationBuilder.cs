/*
 * Fluent configuration contract where each method returns the builder so calls chain; it takes
 * explicit settings, a ready-made service, or environment presets needing only a client id, plus
 * an optional identity logger and a system-browser service choice.
 */
namespace BrabeNix.Authentication
{
	public interface INexusAuthenticationBuilder
	{
		INexusAuthenticationBuilder WithAuthenticationServiceSettings(IAuthenticationServiceSettings authenticationServiceSettings);
		INexusAuthenticationBuilder WithAuthenticationService(IAuthenticationService authenticationService);
		INexusAuthenticationBuilder WithDevAuthenticationServiceSettings(string clientId);
		INexusAuthenticationBuilder WithLocalAuthenticationServiceSettings(string clientId);
		INexusAuthenticationBuilder WithStagingAuthenticationServiceSettings(string clientId);
		INexusAuthenticationBuilder WithProdAuthenticationServiceSettings(string clientId);
		INexusAuthenticationBuilder WithAuthenticationIdentityLogger(IAuthenticationIdentityLogger authenticationIdentityLogger);
		INexusAuthenticationBuilder WithSystemBrowserAuthenticationService();

	}
}
