/*
 * Connects the drillhole service to the host's IServiceController contract. Execute hands each
 * command to a newly built DrillholeServiceImpl. Bind finds the service through host discovery and
 * puts a gRPC channel to it in the request's service context. QueryCapabilities answers with a
 * fixed capability list.
 */
using Grpc.Core;
using Grpc.Net.Client;
using BrabeNix.Abstractions;
using BrabeNix.Discovery;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanbedex.Drillhole.V2
{
    public class Controller : IServiceController
    {
        private static readonly string name = "DrillholeService";
        private static readonly string version = "01.00.00";
        private static readonly Guid guid = new Guid("{ac2b7e97-9d4e-4326-bf2a-defbd0a9c4f7}");

        public Controller()
        {
        }

        public Task<ExecuteCommandResponse> Execute(IHost host, ExecuteCommandRequest request, CancellationToken cancellationToken)
        {
            // A new implementation per call gives each command its own transaction and persistence
            // fields, which Execute assigns on that instance.
            var impl = new DrillholeServiceImpl();
            return impl.Execute(host, request, cancellationToken);
        }

        public Task<BindResponse> Bind(IHost host, BindRequest request, CancellationToken cancellationToken)
        {
            var response = new BindResponse();
            var discoverySource = host.CreateServiceDiscovery();
            var drillSvr = discoverySource.DiscoverAsync("{ac2b7e97-9d4e-4326-bf2a-defbd0a9c4f7}");
            // Blocks until discovery finishes; a failed lookup is raised here as an
            // AggregateException.
            drillSvr.Wait();

            var channel = GrpcChannel.ForAddress(string.Format($"http://{drillSvr.Result.Host}:{drillSvr.Result.Port}"));

            // TryAdd keeps any channel already stored under this key.
            request.ServiceContext.TryAdd("DrillholeService", channel);

            response.Success = true;
            return Task.FromResult(response);
        }

        public Task<QueryCapabilitiesResponse> QueryCapabilities(IHost host, QueryCapabilitiesRequest request, CancellationToken cancellationToken)
        {
            var response = new QueryCapabilitiesResponse();

            response.Found = true;
            response.Capabilities.Add(new ServiceCapabilities()
            {
                ServiceCommand = new ServiceCommand() { Guid = "string"}
            });;

            return Task.FromResult(response);
        }
    }
}
