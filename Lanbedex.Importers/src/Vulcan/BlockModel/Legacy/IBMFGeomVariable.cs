/*
 * Supplies a double value for a given integer index.
 */
namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy
{
    public interface IBMFGeomVariable
    {
        double GetValue(int idx);
    }
}
