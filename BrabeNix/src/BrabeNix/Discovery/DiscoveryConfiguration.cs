namespace BrabeNix.Discovery
{
    /// <summary>
    /// Where applet discovery asks the hub.
    /// </summary>
    public interface IDiscoveryConfiguration
    {
        /// <summary>
        /// Address of the hub's discovery endpoint; null when the environment has none set.
        /// </summary>
        string DiscoveryUrl { get; }
    }

    public class DiscoveryConfiguration : IDiscoveryConfiguration
    {
        public DiscoveryConfiguration(string discoveryUrl)
        {
            DiscoveryUrl = discoveryUrl;
        }

        public string DiscoveryUrl { get; }
    }

    /// <summary>
    /// A hub running on this machine.
    /// </summary>
    public class LocalDiscoveryConfiguration : DiscoveryConfiguration
    {
        public LocalDiscoveryConfiguration() : base("https://localhost:5001")
        {
        }
    }

    /// <summary>
    /// The hosted environments name no address here; a host that uses one gives its URL through
    /// UseLocalDataHubEnvironment(url) instead.
    /// </summary>
    public class DevDiscoveryConfiguration : DiscoveryConfiguration
    {
        public DevDiscoveryConfiguration() : base(null)
        {
        }
    }

    public class StagingDiscoveryConfiguration : DiscoveryConfiguration
    {
        public StagingDiscoveryConfiguration() : base(null)
        {
        }
    }

    public class ProductionDiscoveryConfiguration : DiscoveryConfiguration
    {
        public ProductionDiscoveryConfiguration() : base(null)
        {
        }
    }
}
