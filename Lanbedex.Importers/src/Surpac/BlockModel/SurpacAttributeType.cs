/*
 * Attribute types use the codes 1, 2, 3 and 18, so the default value 0 names no member.
 */
namespace Lanbedex.Importers.Surpac.BlockModel;

public enum SurpacAttributeType
{
    Alphanumeric = 3,

    Double = 2,

    Int = 1,

    Float = 18
}
