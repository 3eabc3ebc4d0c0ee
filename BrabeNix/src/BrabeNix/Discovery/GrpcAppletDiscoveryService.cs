using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Net.Client;
using Hub.Api.Mm.V1.Session;
using Microsoft.Extensions.Logging;
using BrabeNix.Authentication;

namespace BrabeNix.Discovery
{
    /// <summary>
    /// Asks the hub at the configured discovery address for its applets, over the same kind of
    /// TLS channel and bearer token the comms service uses.
    /// </summary>
    public class GrpcAppletDiscoveryService : IAppletDiscoveryService
    {
        private readonly IDiscoveryConfiguration _discoveryConfiguration;
        private readonly IAuthenticationService _authenticationService;
        private readonly ILogger _logger;

        public GrpcAppletDiscoveryService(IDiscoveryConfiguration discoveryConfiguration, IAuthenticationService authenticationService, ILogger logger = null)
        {
            _discoveryConfiguration = discoveryConfiguration;
            _authenticationService = authenticationService;
            _logger = logger;
        }

        /// <summary>
        /// Without a token (no sign-in, or none without prompting) the call goes out unsigned and
        /// the hub decides. Throws when the environment has no discovery address or the call fails.
        /// </summary>
        public async Task<Dictionary<string, string>> DiscoverAppletsAsync(bool allowManualLogin)
        {
            var callCredentials = CallCredentials.FromInterceptor(async (context, metadata) =>
            {
                var token = await _authenticationService.GetAccessTokenAsync(allowManualLogin);
                if (token != null)
                {
                    metadata.Add("Authorization", $"Bearer {token}");
                }
            });

            using (var channel = GrpcChannel.ForAddress(_discoveryConfiguration.DiscoveryUrl, new GrpcChannelOptions
                   {
                       Credentials = ChannelCredentials.Create(ChannelCredentials.SecureSsl, callCredentials)
                   }))
            {
                var response = await new Sessions.SessionsClient(channel).GetAppletsAsync(new GetAppletsRequest());
                _logger?.LogInformation("Discovered {Count} applets", response.Applets.Count);
                return response.Applets.ToDictionary(o => o.Key, o => o.Value);
            }
        }
    }
}
