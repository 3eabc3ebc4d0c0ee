/*
 * Exposes an integer Index and declares nothing else.
 */
namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy
{
    internal interface IndexedVariable
    {
        int Index { get; }
    }
}
