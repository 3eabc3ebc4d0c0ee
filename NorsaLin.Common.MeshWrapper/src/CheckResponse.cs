/*
 * Response codes for a check, where Success (zero) is the only defined value.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum CheckResponse
    {
        Success = 0
    }
}
