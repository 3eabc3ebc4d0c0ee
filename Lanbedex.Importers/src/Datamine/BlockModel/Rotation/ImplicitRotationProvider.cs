/*
 * Rotation provider that takes origins, rotation axes, angles and scale from column default values
 * in the block model file itself, and always validates. DatamineBlockProvider remaps these column
 * names only when this provider is in use. RefreshValues fills the base properties, builds the
 * matrix from three axis and angle pairs, then sets the scale.
 */
#nullable enable
using System.Collections.Generic;

namespace Lanbedex.Importers.Datamine.BlockModel.Rotation;

public sealed class ImplicitRotationProvider : BlockModelRotationProviderBase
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
		this.ModelOriginX = provider.GetColumnDefinition("XMORIG")?.DefaultNumeric ?? 0;
		this.ModelOriginY = provider.GetColumnDefinition("YMORIG")?.DefaultNumeric ?? 0;
		this.ModelOriginZ = provider.GetColumnDefinition("ZMORIG")?.DefaultNumeric ?? 0;
		this.RotatedOriginX = provider.GetColumnDefinition("XR0")?.DefaultNumeric ?? 0;
		this.RotatedOriginY = provider.GetColumnDefinition("YR0")?.DefaultNumeric ?? 0;
		this.RotatedOriginZ = provider.GetColumnDefinition("ZR0")?.DefaultNumeric ?? 0;
		
		// Missing axis columns fall back to the numeric values 3, 1 and 3. The int cast truncates
		// a stored value such as 2.9 to 2, and a value outside the enum makes
		// CalculateRotationMatrix throw InvalidEnumArgumentException.
		var rotationAxis1 = (BlockModelRotationAxis)(int)(provider.GetColumnDefinition("ROTAXIS1")?.DefaultNumeric ?? 3);
		var rotationAxis2 = (BlockModelRotationAxis)(int)(provider.GetColumnDefinition("ROTAXIS2")?.DefaultNumeric ?? 1);
		var rotationAxis3 = (BlockModelRotationAxis)(int)(provider.GetColumnDefinition("ROTAXIS3")?.DefaultNumeric ?? 3);
		// Missing angles default to 0, which gives an identity matrix for any valid axes.
		var rotationAngle1 = provider.GetColumnDefinition("ANGLE1")?.DefaultNumeric ?? 0;
		var rotationAngle2 = provider.GetColumnDefinition("ANGLE2")?.DefaultNumeric ?? 0;
		var rotationAngle3 = provider.GetColumnDefinition("ANGLE3")?.DefaultNumeric ?? 0;
		
		CalculateRotationMatrix(rotationAxis1, rotationAngle1, rotationAxis2, rotationAngle2, rotationAxis3, rotationAngle3);

		// A missing FACTOR leaves the scale at 1.
		this.Scale = provider.GetColumnDefinition("FACTOR")?.DefaultNumeric ?? 1;
	}
}
