/*
 * Contract for copying a blob, named by id, from remote storage into a stream or back, with
 * optional progress reporting.
 */
using System.IO;
using System.Threading.Tasks;

namespace BrabeNix.BlobTransfer
{
    public interface IBlobTransferService
    {
        Task PullBlobAsync(string blobId, Stream stream, ProgressCallback progressCallback = null);
        Task PushBlobAsync(string blobId, Stream stream, ulong? size = null, ProgressCallback progressCallback = null);
    }
}
