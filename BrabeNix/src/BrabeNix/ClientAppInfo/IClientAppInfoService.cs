/*
 * Contract for asynchronously fetching information about the client application.
 */
using System.Threading.Tasks;

namespace BrabeNix.ClientAppInfo
{
    public interface IClientAppInfoService
    {
        Task<ClientAppInfo> GetClientAppInfoAsync();
    }
}
