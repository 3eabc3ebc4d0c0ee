/*
 * Settings with no options: Validate returns an empty error list and true.
 */
using Lanbedex.Importers.Common.BlockModel;
using System.Collections.Generic;

namespace Lanbedex.Importers.Surpac.BlockModel
{
    public class SurpacBlockProviderSettings : IBlockProviderSettings
    {
        public bool Validate(out IReadOnlyList<string> errors)
        {
            errors = new List<string>();
            return true;
        }
    }
}
