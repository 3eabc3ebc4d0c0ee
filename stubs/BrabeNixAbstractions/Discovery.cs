// Stand-in for the host's service discovery (BrabeNix.Discovery): the plug-in asks it where a
// service runs. The host program answers; here a host hands in its own IServiceDiscovery.
using System.Threading.Tasks;

namespace BrabeNix.Discovery
{
    public interface IServiceDiscovery
    {
        Task<ServiceEndpoint> DiscoverAsync(string guid);
    }

    public class ServiceEndpoint
    {
        public string Host { get; set; }
        public int Port { get; set; }
    }
}
