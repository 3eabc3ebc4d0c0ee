/*
 * Holds the provider options; only DoCorruptCheck is passed on to the reader, and Validate always
 * succeeds with an empty error list.
 */
using Lanbedex.Importers.Common.BlockModel;
using System.Collections.Generic;
namespace Lanbedex.Importers.Vulcan.BlockModel;
public class VulcanBlockProviderSettings : IBlockProviderSettings {
    public bool Validate(out IReadOnlyList<string> errors) {
        errors = new List<string>();
        return true;
    }
    public bool DoCorruptCheck { get; set; }
}
