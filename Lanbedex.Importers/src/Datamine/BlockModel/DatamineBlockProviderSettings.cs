/*
 * Holds the rotation provider and a column-definitions-only flag for DatamineBlockProvider. A null
 * rotation provider becomes a NoneRotationProvider, so RotationProvider is never null. Validate
 * always succeeds with an empty error list.
 */
#nullable enable
using System.Collections.Generic;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Datamine.BlockModel.Rotation;

namespace Lanbedex.Importers.Datamine.BlockModel;

public class DatamineBlockProviderSettings : IBlockProviderSettings
{
	public DatamineBlockProviderSettings(
		BlockModelRotationProviderBase? rotationProvider = null)
	{
		this.RotationProvider = rotationProvider ?? new NoneRotationProvider();
	}

	public BlockModelRotationProviderBase RotationProvider { get; }
	public bool ColumnDefinitionsOnly { get; set; }

	public bool Validate(out IReadOnlyList<string> errors)
	{
		errors = new List<string>();
		return true;
	}
}
