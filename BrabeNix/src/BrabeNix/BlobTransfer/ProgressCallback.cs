/*
 * Progress hook for blob transfers; the REST service aborts when it returns true.
 */
namespace BrabeNix.BlobTransfer
{
    public delegate bool ProgressCallback(double progress);
}
