/*
 * Records an entry that is synchronised locally: its local path, the name and location derived
 * from it, whether it follows the latest version, its status and optional check-out info. Having
 * check-out info is what marks the entry as checked out.
 */
using BrabeNix.CheckOuts;

namespace BrabeNix
{
    public class SynchronisedEntry
    {
        public string LocalPath { get; set; }
        public string Name { get; set; }

        public string Location { get; set; }

        public bool SyncWithLatest { get; set; }

        public SynchronisedEntryStatus Status { get; set; }

        public CheckOutInfo CheckOutInfo { get; set; }

        public bool IsCheckedOut => CheckOutInfo != null;

        public SynchronisedEntry(string localPath, bool syncWithLatest, SynchronisedEntryStatus status,
            CheckOutInfo checkOutInfo)
        {
            LocalPath = localPath;
            // Both derivations throw on a path with no segments, so the constructor needs a
            // non-empty local path.
            Name = localPath.GetNameFromPath();
            Location = localPath.GetLocation();
            SyncWithLatest = syncWithLatest;
            Status = status;
            CheckOutInfo = checkOutInfo;
        }
    }
}
