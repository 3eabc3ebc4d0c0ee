/*
 * Declares one asynchronous call that yields a licence session id string.
 */
using System.Threading.Tasks;

namespace BrabeNix.Licensing
{
    public interface ILicenceSessionService
    {
        Task<string> GetLicenceSessionIdAsync();
    }
}
