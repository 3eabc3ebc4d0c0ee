// Stand-in for the plug-in host contract (BrabeNix.Abstractions) that the server-side drillhole
// service plug-in is written against. Only the members the plug-in uses; the host program that
// fills them in is not part of this project.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrabeNix.Discovery;
using Google.Protobuf;

namespace BrabeNix.Abstractions
{
    /// <summary>What a host calls on a service plug-in.</summary>
    public interface IServiceController
    {
        Task<QueryCapabilitiesResponse> QueryCapabilities(IHost host, QueryCapabilitiesRequest request, CancellationToken cancellationToken);
        Task<BindResponse> Bind(IHost host, BindRequest request, CancellationToken cancellationToken);
        Task<ExecuteCommandResponse> Execute(IHost host, ExecuteCommandRequest request, CancellationToken cancellationToken);
    }

    /// <summary>The host a plug-in runs in.</summary>
    public interface IHost
    {
        IServiceDiscovery CreateServiceDiscovery();
    }

    public class ServiceCommand
    {
        public string Guid { get; set; }
    }

    public class ServiceCapabilities
    {
        public ServiceCommand ServiceCommand { get; set; }
    }

    public class QueryCapabilitiesRequest
    {
    }

    public class QueryCapabilitiesResponse
    {
        public bool Found { get; set; }
        public List<ServiceCapabilities> Capabilities { get; } = new List<ServiceCapabilities>();
    }

    public class BindRequest
    {
        /// <summary>Objects the plug-in hands to the host, by name.</summary>
        public ConcurrentDictionary<string, object> ServiceContext { get; } = new ConcurrentDictionary<string, object>();
    }

    public class BindResponse
    {
        public bool Success { get; set; }
    }

    public class DatasourceInfo
    {
        public string Connectionstring { get; set; }
    }

    public class UserInfo
    {
        public string UserId { get; set; }
    }

    public class ComputerInfo
    {
        public string ComputerName { get; set; }
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class ServerCredentials
    {
        public UserInfo UserInfo { get; set; }
        public ComputerInfo ComputerInfo { get; set; }
    }

    public class ProcessInfo
    {
        public DatasourceInfo Datasource { get; set; }
        public ServiceCommand ServiceCommand { get; set; }
        public ServerCredentials ServerCredentials { get; set; }
    }

    public class ExecuteCommandRequest
    {
        public ProcessInfo Processinfo { get; set; }
        public Dictionary<string, string> Options { get; } = new Dictionary<string, string>();
    }

    public class ExecuteCommandResponse
    {
        public bool Success { get; set; }
        public List<IMessage> Messages { get; } = new List<IMessage>();
    }
}
