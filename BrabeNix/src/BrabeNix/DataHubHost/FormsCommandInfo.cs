/*
 * Read-only name and icon id describing a forms command.
 */
namespace BrabeNix.DataHubHost
{
    public interface FormsCommandInfo
    {
        string name { get; }
        string iconId { get; }
    }
}
