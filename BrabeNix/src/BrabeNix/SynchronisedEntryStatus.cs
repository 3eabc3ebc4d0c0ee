/*
 * How a local entry compares with its remote copy, if either exists.
 */
namespace BrabeNix
{
    public enum SynchronisedEntryStatus
    {
        ExistsLocallyOnly = 0,
        ExistsRemotelyOnly = 1,
        UpToDate = 2,
        RemotelyModified = 3,
        LocallyModified = 4,
        BothModified = 5,
    }
}
