/*
 * Two internal enums with no explicit values, so ReadWrite and SinglePrecision are each the
 * default value, zero, of their type.
 */
namespace Lanbedex.Importers.Datamine.Common.Reader
{
    internal enum AccessPermissions
    {
        ReadWrite,
        ReadOnly,
        None,
    }
    
    internal enum DatamineFileType
    {
        SinglePrecision,
        DoublePrecision
    }
}
