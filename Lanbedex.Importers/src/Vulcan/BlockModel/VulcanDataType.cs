/*
 * Data type codes run from 0 to 12 and are stored as int, so zero (Unknown) is the default.
 */
namespace Lanbedex.Importers.Vulcan.BlockModel
{
    public enum VulcanDataType : int
    {
        Unknown = 0,

        TreeNode = 1,

        CharStream = 2,

        Double = 3,

        Float = 4,

        Longlong = 5,

        Int = 6,

        Short = 7,

        Byte = 8,

        NamedByte = 9,

        NamedShort = 10,

        NamedInt = 11,

        Name = 12
    }
}
