/*
 * Four named values, with None first so that a default-initialised field holds None.
 */
namespace Lanbedex.Importers.Datamine.BlockModel.Rotation
{
    public enum BlockModelRotationAxis
    {
        None,
        AxisX,
        AxisY,
        AxisZ,
    }
}
