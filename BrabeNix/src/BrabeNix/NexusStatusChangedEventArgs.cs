/*
 * An event argument that carries one BrabeNixStatus snapshot, exposed read-only.
 */
namespace BrabeNix
{
    public class NexusStatusChangedEventArgs : System.EventArgs
    {
        public NexusStatusChangedEventArgs(BrabeNixStatus brabeNixStatus) =>
            BrabeNixStatus = brabeNixStatus;

        public BrabeNixStatus BrabeNixStatus { get; }
    }
}
