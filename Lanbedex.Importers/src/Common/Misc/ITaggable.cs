/*
 * Gives a type one settable object slot; both vertex structs implement it.
 */
namespace Lanbedex.Importers.Common.Misc
{
    public interface ITaggable
    {
        object Tag { get; set; }
    }
}
