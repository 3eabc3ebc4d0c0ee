/*
 * A named source that yields one row per call and is covariant in T.
 */
namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy
{
    internal interface IBufferVariable<out T>
    {
        T NextRow();

        string Name { get; }
    }
}
