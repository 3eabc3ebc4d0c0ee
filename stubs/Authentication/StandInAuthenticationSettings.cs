// Stand-in for the sign-in service's settings: names the user the stand-in signs in.
namespace BrabeNix.Authentication.StandIn
{
	public class StandInAuthenticationSettings
	{
		public string UserId { get; set; }
		public string Username { get; set; }
	}
}
