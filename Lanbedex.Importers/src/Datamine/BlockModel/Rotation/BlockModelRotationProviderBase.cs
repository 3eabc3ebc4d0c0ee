/*
 * Base for rotation providers. Subclasses fill the origin, rotation and scale properties in
 * RefreshValues, usually through CalculateRotationMatrix. DatamineBlockProvider then calls Apply
 * for each loaded block, which turns a file centroid into a world-space BlockRecord carrying the
 * Euler angles derived from the matrix.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Numerics;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;

namespace Lanbedex.Importers.Datamine.BlockModel.Rotation;

public abstract class BlockModelRotationProviderBase
{
	public abstract bool Validate(DatamineBlockProvider provider, out IReadOnlyList<string> errors);
	public abstract void RefreshValues(DatamineBlockProvider provider);

	public double ReferenceOriginX { get; protected set; }
	public double ReferenceOriginY { get; protected set; }
	public double ReferenceOriginZ { get; protected set; }
	public double ModelOriginX { get; protected set; }
	public double ModelOriginY { get; protected set; }
	public double ModelOriginZ { get; protected set; }
	public double RotatedOriginX { get; protected set; }
	public double RotatedOriginY { get; protected set; }
	public double RotatedOriginZ { get; protected set; }
	public double RotationX { get; protected set; }
	public double RotationY { get; protected set; }
	public double RotationZ { get; protected set; }

	//returns rotated block model values with origin/rotation wrt the world origin
	public virtual BlockRecord Apply(Vertex3D centroid, Vertex3D size)
	{
		var referenceOrigin = new Vertex3D(this.ReferenceOriginX, this.ReferenceOriginY, this.ReferenceOriginZ);
		var rotatedOrigin = new Vertex3D(this.RotatedOriginX, this.RotatedOriginY, this.RotatedOriginZ);
		var modelOrigin = new Vertex3D(this.ModelOriginX, this.ModelOriginY, this.ModelOriginZ);

		// Example: centroid (15,5,0) with rotated origin (0,0,0) and model origin (10,0,0) gives
		// (5,5,0). With an identity rotation, reference origin (100,0,0) and scale 1, the result
		// is (105,5,0).
		var centroidModel = centroid - rotatedOrigin - modelOrigin;
		// Rotation must already be set by RefreshValues. The scale multiplies the whole shifted
		// point, reference origin included.
		var rotatedCentroid = (this.Rotation!.ApplyRotationMatrix(centroidModel) + rotatedOrigin + referenceOrigin) * Scale;

		// The size is passed through unrotated and unscaled.
		return new(rotatedCentroid, size.X, size.Y, size.Z, RotationX, RotationY, RotationZ);
	}
	
	//note: must respect precedence rules, which for 3x3 matrices means the
	//multiplication is done in "reverse" order (up + south + zoom -> zoom * south * up).
	internal Matrix3 Rotation { get; set; } //has to be wrt the world origin
	/// <summary>
	/// Stores the combined matrix and derives RotationX, RotationY and RotationZ in radians from
	/// it.
	/// </summary>
	protected void CalculateRotationMatrix(
		BlockModelRotationAxis axis1, double angle1,
		BlockModelRotationAxis axis2, double angle2,
		BlockModelRotationAxis axis3, double angle3)
	{
		static Matrix3 GetRotation(BlockModelRotationAxis rotationType, double angleInDegrees)
		{
			// Converts to radians, for example 90 degrees to π/2.
			var radians = (angleInDegrees * Math.PI) / 180;
			return rotationType switch
			{
				BlockModelRotationAxis.None => Matrix3.Identity(),
				BlockModelRotationAxis.AxisX => Matrix3.RotationX(radians),
				BlockModelRotationAxis.AxisY => Matrix3.RotationY(radians),
				BlockModelRotationAxis.AxisZ => Matrix3.RotationZ(radians),
				_ => throw new InvalidEnumArgumentException()
			};
		}

		// Starting from identity and multiplying axis3, then axis2, then axis1 gives the product
		// R3 · R2 · R1.
		this.Rotation = Matrix3.Identity();
		this.Rotation *= GetRotation(axis3, angle3);
		this.Rotation *= GetRotation(axis2, angle2);
		this.Rotation *= GetRotation(axis1, angle1);

		// For an identity matrix all three angles come out as 0.
		RotationX = Math.Atan2(-this.Rotation[1, 2], this.Rotation[2, 2]);
		RotationY = Math.Asin(this.Rotation[0, 2]);
		RotationZ = Math.Atan2(-this.Rotation[0, 1], this.Rotation[0, 0]);
	}

	/// <summary>
	/// Defaults to 1, so a provider that never sets it leaves coordinates unscaled.
	/// </summary>
	public double Scale { get; protected set; } = 1;
}
