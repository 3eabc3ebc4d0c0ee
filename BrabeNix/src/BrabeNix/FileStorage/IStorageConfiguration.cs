/*
 * Exposes three read-only root paths: application, data and temp.
 */
namespace BrabeNix.FileStorage
{
    public interface IStorageConfiguration
    {
        string AppPath { get; }
        string DataPath { get; }
        string TempPath { get; }
    }
}
