/*
 * Rotation provider for unrotated models. It reads only the reference origin and builds an
 * identity matrix, and its Apply returns each centroid and size unchanged with zero rotation
 * angles.
 */
#nullable enable
using System.Collections.Generic;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;

namespace Lanbedex.Importers.Datamine.BlockModel.Rotation;

public sealed class NoneRotationProvider : BlockModelRotationProviderBase
{
	public override bool Validate(DatamineBlockProvider provider, out IReadOnlyList<string> errors)
	{
		errors = new List<string>();
		return true;
	}

	public override void RefreshValues(DatamineBlockProvider provider)
	{
		this.ReferenceOriginX = provider.GetColumnDefinition("X0")?.DefaultNumeric ?? 0;
		this.ReferenceOriginY = provider.GetColumnDefinition("Y0")?.DefaultNumeric ?? 0;
		this.ReferenceOriginZ = provider.GetColumnDefinition("Z0")?.DefaultNumeric ?? 0;
		
		// None maps to identity whatever the angle, so the NaN angles never reach the matrix and
		// all three derived angles are 0.
		this.CalculateRotationMatrix(BlockModelRotationAxis.None, double.NaN, 
			BlockModelRotationAxis.None, double.NaN, 
			BlockModelRotationAxis.None, double.NaN);
	}

	/// <summary>
	/// Skips the base transform, so no origin shift, rotation or scale is applied.
	/// </summary>
	public override BlockRecord Apply(Vertex3D centroid, Vertex3D size)
	{
		return new(centroid, size.X, size.Y, size.Z, this.RotationX, this.RotationY, this.RotationZ);
	}
}
