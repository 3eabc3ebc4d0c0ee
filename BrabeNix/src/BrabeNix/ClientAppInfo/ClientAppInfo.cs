/*
 * Field bag describing the client application; GetClientAppInfoAsync copies every field into its
 * JSON reply.
 */
namespace BrabeNix.ClientAppInfo
{
    public class ClientAppInfo
    {
        public string ProductId;
        public string ProductName;
        public ClientAppVersion Version;
        public string MarketVersion;
        public string BuildTag;
        public string LicenceId;
    }
}
