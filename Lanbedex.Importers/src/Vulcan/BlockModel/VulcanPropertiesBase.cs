/*
 * Holds the header metadata that each format reader parses: times, description, block count, grid
 * dimensions, extents, orientation, origin, schemas and the offset where block data starts. The
 * generic subclass keeps a typed variable list and exposes it as the untyped BlockVariables list
 * used by the provider.
 */
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using System;
using System.Collections.Generic;

namespace Lanbedex.Importers.Vulcan.BlockModel;

public abstract class VulcanPropertiesBase {
    internal abstract IReadOnlyList<VulcanBlockVariable> BlockVariables { get; }
    public DateTime Created { get; protected set; }
    public DateTime Modified { get; protected set; }

    public string? Description { get; protected set; }

    public bool Indexed { get; protected set; }

    public int NumBlocks { get; protected set; }

    public int DimX { get; protected set; }
    public int DimY { get; protected set; }
    public int DimZ { get; protected set; }

    public Vertex3D Lower { get; protected set; }

    public Vertex3D Upper { get; protected set; }

    public Vertex3D Orientation { get; protected set; }

    /// <summary>
    /// The three rotation properties are the X, Y and Z components of Orientation.
    /// </summary>
    public double RotationX => Orientation.X;

    public double RotationY => Orientation.Y;

    public double RotationZ => Orientation.Z;

    public Vertex3D Origin { get; protected set; }

    internal IReadOnlyList<VulcanBlockSchema> Schemas { get; set; }

    internal long BlockDataOffset { get; set; }
}


public abstract class VulcanPropertiesBase<VarType> : VulcanPropertiesBase where VarType : VulcanBlockVariable {
    internal IReadOnlyList<VarType> Variables { get; set; }

    /// <summary>
    /// IReadOnlyList is covariant, so the typed list is returned as a list of VulcanBlockVariable
    /// without copying.
    /// </summary>
    internal override IReadOnlyList<VulcanBlockVariable> BlockVariables => Variables;
}
