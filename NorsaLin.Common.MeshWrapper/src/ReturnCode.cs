/*
 * Result codes where Ok is zero, two failures are negative and the rest are positive.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum ReturnCode
    {
        Ok = 0,
        LicenceFailure = -1,
        MemoryExhaustion = -2,
        InvalidInput = 1,
        ConnectionFailure = 2,
        ConnectionOutOfTransportMemory = 3,
        BooleanOutputCoalesceOpenStatus = 6,
        BooleanOutputCoalesceSelfIntersectStatus = 7,
        /// <summary>
        /// Members are not in numeric order: OpenStatus and SelfIntersectStatus (4 and 5) sit after
        /// 6 and 7.
        /// </summary>
        OpenStatus = 4,
        SelfIntersectStatus = 5,
        ProgressAbort = 8,
        GeneralFailure = 9,
        OffsetResultOutOfTolerance = 10,
        IncompatibleOptions = 11
    }
}
