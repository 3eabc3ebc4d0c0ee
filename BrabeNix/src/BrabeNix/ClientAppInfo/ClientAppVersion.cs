/*
 * Four-part version number that GetClientAppInfoAsync copies field by field into its reply.
 */
namespace BrabeNix.ClientAppInfo
{
    public class ClientAppVersion
    {
        public int MajorVersion;
        public int MinorVersion;
        public int Build;
        public int ServicePack;
    }
}
