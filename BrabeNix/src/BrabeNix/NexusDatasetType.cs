/*
 * Dataset kinds the library distinguishes, numbered from File as zero.
 */
namespace BrabeNix
{
    public enum NexusDatasetType
    {
        File = 0,
        AppSpecific = 1,
        WireFrame = 2,
        DrillHoleCollection = 3,
    }
}
