/*
 * Rotation provider whose origins, axes, angles and scale come from a separate prototype Datamine
 * file instead of the block model. ProtoRotationReader reads that file through FileInterpreterBase
 * using its own remappings. RefreshValues reads column defaults from that reader, ignoring the
 * provider it is given, and builds the matrix and scale with the same defaults as
 * ImplicitRotationProvider. The provider owns the reader and disposes it.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanbedex.Importers.Datamine.Common.Columns;
using Lanbedex.Importers.Datamine.Common.Interpreter;
using Lanbedex.Importers.Datamine.Common.Reader;

namespace Lanbedex.Importers.Datamine.BlockModel.Rotation;

public sealed class ProtoRotationProvider : BlockModelRotationProviderBase, IDisposable
{
	public ProtoRotationProvider(string protoFile)
	{
		RotationReader = new(protoFile);
	}

	public ProtoRotationProvider(Stream protoStream, bool closeStreamOnDispose = true)
	{
		// The flag is passed on to the reader factory, which decides whether the stream is closed
		// with the reader.
		RotationReader = new(protoStream, closeStreamOnDispose);
	}

	public ProtoRotationReader RotationReader { get; }
	
	public override bool Validate(DatamineBlockProvider provider, out IReadOnlyList<string> errors)
	{
		errors = new List<string>();
		return true;
	}

	public override void RefreshValues(DatamineBlockProvider provider)
	{
		// Every value here comes from RotationReader, not from the block model passed in.
		this.ReferenceOriginX = RotationReader.GetColumnDefinition("X0")?.DefaultNumeric ?? 0;
		this.ReferenceOriginY = RotationReader.GetColumnDefinition("Y0")?.DefaultNumeric ?? 0;
		this.ReferenceOriginZ = RotationReader.GetColumnDefinition("Z0")?.DefaultNumeric ?? 0;
		this.ModelOriginX = RotationReader.GetColumnDefinition("XMORIG")?.DefaultNumeric ?? 0;
		this.ModelOriginY = RotationReader.GetColumnDefinition("YMORIG")?.DefaultNumeric ?? 0;
		this.ModelOriginZ = RotationReader.GetColumnDefinition("ZMORIG")?.DefaultNumeric ?? 0;
		this.RotatedOriginX = RotationReader.GetColumnDefinition("XR0")?.DefaultNumeric ?? 0;
		this.RotatedOriginY = RotationReader.GetColumnDefinition("YR0")?.DefaultNumeric ?? 0;
		this.RotatedOriginZ = RotationReader.GetColumnDefinition("ZR0")?.DefaultNumeric ?? 0;
		
		// The fallbacks match ImplicitRotationProvider: axes 3, 1 and 3, angles 0 and scale 1.
		var rotationAxis1 = (BlockModelRotationAxis)(int)(RotationReader.GetColumnDefinition("ROTAXIS1")?.DefaultNumeric ?? 3);
		var rotationAxis2 = (BlockModelRotationAxis)(int)(RotationReader.GetColumnDefinition("ROTAXIS2")?.DefaultNumeric ?? 1);
		var rotationAxis3 = (BlockModelRotationAxis)(int)(RotationReader.GetColumnDefinition("ROTAXIS3")?.DefaultNumeric ?? 3);
		var rotationAngle1 = RotationReader.GetColumnDefinition("ANGLE1")?.DefaultNumeric ?? 0;
		var rotationAngle2 = RotationReader.GetColumnDefinition("ANGLE2")?.DefaultNumeric ?? 0;
		var rotationAngle3 = RotationReader.GetColumnDefinition("ANGLE3")?.DefaultNumeric ?? 0;
		
		CalculateRotationMatrix(rotationAxis1, rotationAngle1, rotationAxis2, rotationAngle2, rotationAxis3, rotationAngle3);

		this.Scale = RotationReader.GetColumnDefinition("FACTOR")?.DefaultNumeric ?? 1;
	}

	/// <summary>
	/// Releases the prototype reader, so the provider cannot refresh its values afterwards.
	/// </summary>
	public void Dispose()
	{
		RotationReader?.Dispose();
	}
}

/// <summary>
/// Interpreter for the prototype file. Both constructors build the remappings immediately, so they
/// exist before any column lookup.
/// </summary>
public class ProtoRotationReader : FileInterpreterBase
{
	public ProtoRotationReader(string protoFile) : base(BinaryDataReaderFactory.GetDataReader(protoFile))
	{
		GenerateRemappings();
	}

	public ProtoRotationReader(Stream protoStream, bool closeStreamOnDispose = true) : base(BinaryDataReaderFactory.GetDataReader(protoStream, closeStreamOnDispose))
	{
		GenerateRemappings();
	}

	/// <summary>
	/// Lists only the rotation columns, keyed case-insensitively. A duplicate name would make
	/// ToDictionary throw.
	/// </summary>
	protected override void GenerateRemappings()
	{
		var columns = new List<ColumnRemapping>
		{
			new("X0"),
			new("Y0"),
			new("Z0"),
			new("XR0"),
			new("YR0"),
			new("ZR0"),
			new("ROTAXIS1"),
			new("ROTAXIS2"),
			new("ROTAXIS3"),
			new("ANGLE1"),
			new("ANGLE2"),
			new("ANGLE3"),
			new("FACTOR")
		};
		
		this.Remappings = columns.ToDictionary(r => r.OriginalName, StringComparer.InvariantCultureIgnoreCase);
	}
}
