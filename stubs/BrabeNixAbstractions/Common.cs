// Stand-in for the host's shared constants (BrabeNix.Common) that the drillhole plug-in records
// with each transaction.
namespace BrabeNix.Common
{
    public static class NexusConstants
    {
        public static readonly string CLIENT_SYSTEM = "BrabeNix";
        public static readonly string CLIENT_VERSION = "01.00.00";
    }
}
