/*
 * Block model format versions, where Unknown is zero and so is the default.
 */
namespace Lanbedex.Importers.Surpac.BlockModel;

public enum SurpacBlockModelVersion
{
    Unknown = 0,
    Version3 = 1,
    Version4 = 2
}
