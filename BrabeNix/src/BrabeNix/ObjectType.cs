/*
 * Kinds of object, with Unknown as the zero default.
 */
namespace BrabeNix
{
    public enum ObjectType
    {
        Unknown = 0,
        File = 1,
        Folder = 2,
        AppSpecificDataSet = 3,
        DrillholeCollection = 4,
        GeometryPolywireframe = 5,
    }
}
