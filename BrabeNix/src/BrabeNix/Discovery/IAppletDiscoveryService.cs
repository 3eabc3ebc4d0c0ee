using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.Discovery
{
    /// <summary>
    /// Finds the hub's web applets: applet id to URL, the URLs still holding the session tags.
    /// </summary>
    public interface IAppletDiscoveryService
    {
        Task<Dictionary<string, string>> DiscoverAppletsAsync(bool allowManualLogin);
    }
}
