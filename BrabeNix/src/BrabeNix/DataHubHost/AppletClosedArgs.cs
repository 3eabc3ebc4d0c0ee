namespace BrabeNix.DataHubHost
{
    /// <summary>
    /// Result passed back when an embedded web page closes, with a success flag and any redirect
    /// address.
    /// </summary>
    public class AppletClosedArgs
    {
        public AppletClosedArgs(bool success, string redirectUrl)
        {
            Success = success;
            RedirectUrl = redirectUrl;
        }

        /// <summary>
        /// RedirectUrl may be null even though the constructor parameter is declared non-nullable.
        /// </summary>
        public bool Success { get; }

        /// <summary>
        /// The redirect URI that is present in the page (if any)
        /// </summary>
        public string? RedirectUrl { get; }
    }
}
