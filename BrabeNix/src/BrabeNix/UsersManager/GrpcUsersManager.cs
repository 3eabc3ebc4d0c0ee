/*
 * Opens one gRPC channel to the session's connection point on first use and reuses it for every
 * call. Each call builds a fresh Users client over that channel, and a per-call interceptor adds
 * the bearer token. GetUserAsync goes through GetUsersAsync with a one-element array. Dispose
 * closes the channel and clears the field, so a later call opens a new one.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Net.Client;
using Hub.Api.Mm.V1.User;
using BrabeNix.Authentication;
using BrabeNix.NexusSession;

namespace BrabeNix.UsersManager
{
    /// <summary>
    /// Looks users up on the hub of the current session over its own channel, opened on first use
    /// and closed on Dispose.
    /// </summary>
    public class GrpcUsersManager : IUsersManager, IDisposable
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly ISessionService _sessionService;
        private GrpcChannel _channel;

        public GrpcUsersManager(IAuthenticationService authenticationService, ISessionService sessionService)
        {
            _authenticationService = authenticationService;
            _sessionService = sessionService;
        }

        private Users.UsersClient Client
        {
            get
            {
                // The connection point is read only when the channel is created, so a session
                // whose address changes later keeps the first channel until Dispose.
                if (_channel == null)
                {
                    // The token is fetched on every call rather than once, so each request carries
                    // whatever the authentication service returns at that moment, and the header
                    // is added even when that value is null.
                    var callCredentials = CallCredentials.FromInterceptor(async (context, metadata) =>
                    {
                        var token = await _authenticationService.GetAccessTokenAsync();
                        metadata.Add("Authorization", $"Bearer {token}");
                    });
                    _channel = GrpcChannel.ForAddress(_sessionService.ConnectionPoint, new GrpcChannelOptions
                    {
                        Credentials = ChannelCredentials.Create(ChannelCredentials.SecureSsl, callCredentials)
                    });
                }
                return new Users.UsersClient(_channel);
            }
        }

        public async Task<User> GetCurrentUserAsync(CancellationToken cancellationToken = default)
        {
            return await Client.GetCurrentUserAsync(new Empty(), cancellationToken: cancellationToken);
        }

        public async Task<User[]> GetUsersAsync(string[] userIds, CancellationToken cancellationToken = default)
        {
            var request = new GetUsersRequest();
            // Each id becomes one UserId entry; a null array throws in Select before any request
            // is sent.
            request.UserId.AddRange(userIds.Select(id => new UserId { Id = id }));
            var response = await Client.GetUsersAsync(request, cancellationToken: cancellationToken);
            return response.User.ToArray();
        }

        /// <summary>
        /// Null when the hub does not know the user.
        /// </summary>
        public async Task<User> GetUserAsync(string userId, CancellationToken cancellationToken = default)
        {
            return (await GetUsersAsync(new[] { userId }, cancellationToken)).FirstOrDefault();
        }

        public void Dispose()
        {
            _channel?.Dispose();
            _channel = null;
        }
    }
}
