/*
 * Three named values, with None first so that the default value is None.
 */
namespace Lanbedex.Importers.Datamine.BlockModel.Rotation
{
    public enum BlockModelRotationType
    {
        None,
        Integrated,
        ProtoFile,
    }
}
