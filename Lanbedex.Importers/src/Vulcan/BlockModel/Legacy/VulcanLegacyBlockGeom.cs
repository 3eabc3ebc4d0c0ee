/*
 * Builds an array of block geometries (centroid and lengths) for every block of a legacy Vulcan
 * block model when constructed, then returns them by index. Irregular models take each block's
 * bounds from six per-block geometry variables. Regular models derive cells from the grid bounds
 * and dimensions, visited voxel by voxel. In both cases the horizontal centroid is rotated by the
 * bearing and then shifted by the model origin, while Z is only shifted.
 */
using System;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Vulcan.Common;

using Block = Lanbedex.Importers.Vulcan.BlockModel.Legacy.Block;

namespace Lanbedex.Importers.Vulcan.BlockModel.Legacy;

internal class VulcanLegacyBlockGeom
{
    internal VulcanLegacyBlockGeom(VulcanLegacyReader reader)
    {
        _reader = reader;
        _blockIndex = new Block[reader.Properties.NumBlocks];
        // Converts the orientation's Z angle in degrees to a counterclockwise rotation in radians:
        // Z = 90 gives 0 (no rotation), Z = 0 gives π/2, which maps local (1, 0) to (0, 1).
        _bearing = (90 - reader.Properties.Orientation.Z) * (Math.PI / 180);
        _origin = reader.Properties.Origin;

        // LegacyProperties is dereferenced with the null-forgiving operator, so the reader must
        // have populated it.
        if (reader.LegacyProperties!.Irregular)
            BuildIrregularIndex();
        else
            BuildRegularIndex();
    }
    
    private void BuildIrregularIndex()
    {
        var cosOri = Math.Cos(_bearing);
        var sinOri = Math.Sin(_bearing);

        var lowerX = BMFGeomVariable.GetVariable(_reader, "__lower_x");
        var lowerY = BMFGeomVariable.GetVariable(_reader, "__lower_y");
        var lowerZ = BMFGeomVariable.GetVariable(_reader, "__lower_z");
        var upperX = BMFGeomVariable.GetVariable(_reader, "__upper_x");
        var upperY = BMFGeomVariable.GetVariable(_reader, "__upper_y");
        var upperZ = BMFGeomVariable.GetVariable(_reader, "__upper_z");

        // All six bound variables must exist; a model missing any of them cannot be indexed.
        if (lowerX == null || lowerY == null || lowerZ == null || upperX == null || upperY == null || upperZ == null)
            throw new ArgumentException("BMF does not have the required block geometry attributes.");

        // Each variable holds NumBlocks values loaded by GetVariable, so index i addresses the
        // same block in all six.
        for (var i = 0; i < _reader.Properties.NumBlocks; ++i)
        {
            var maxXCorner = upperX.GetValue(i);
            var minXCorner = lowerX.GetValue(i);
            var maxYCorner = upperY.GetValue(i);
            var minYCorner = lowerY.GetValue(i);

            // The centroid is the midpoint of the bounds and the length is their difference, e.g.
            // lower 10 and upper 20 give centroid 15 and length 10.
            var xc = (maxXCorner + minXCorner) * 0.5;
            var yc = (maxYCorner + minYCorner) * 0.5;

            // Create the block. Rotations at Block granularity won't work for variable sub-blocked padded cells.
            // We instead need to jump through some extra hoops to rotate each Block around "local" origin - i.e. origin as defined by the
            // Model (_origin).
            // Ideally would use RxMath.RxAffine3 to generate compound transformation matrix but doing manually for now.
            var block = new Block(
                cosOri * xc - sinOri * yc + _origin.X,
                sinOri * xc + cosOri * yc + _origin.Y,
                (upperZ.GetValue(i) + lowerZ.GetValue(i)) * 0.5 + _origin.Z,
                maxXCorner - minXCorner,
                maxYCorner - minYCorner,
                upperZ.GetValue(i) - lowerZ.GetValue(i));

            _blockIndex[i] = block;
        }
    }
    
    private void BuildRegularIndex()
    {
        var props = _reader.LegacyProperties!;
        var blockIdx = 0;
        // The cell length is the extent divided by the cell count, e.g. X from 0 to 100 with DimX
        // 10 gives 10.
        var voxLengthX = (props.Upper.X - props.Lower.X) / props.DimX;
        var voxLengthY = (props.Upper.Y - props.Lower.Y) / props.DimY;
        var voxLengthZ = (props.Upper.Z - props.Lower.Z) / props.DimZ;

        var cosOrientation = Math.Cos(_bearing);
        var sinOrientation = Math.Sin(_bearing);

        // The outer loops step over voxels and the inner loops over cells inside a voxel, so
        // blocks are numbered voxel by voxel. Example: DimX 4 and VoxelSizeX 2 give cells 0,1 for
        // xIdx 0 and cells 2,3 for xIdx 1, while xIdx 2 and 3 start at 4 and 6 and are skipped.
        // With voxel sizes of at least 1, each cell is visited once, so DimX*DimY*DimZ blocks are
        // written. That is the NumBlocks the properties parser stores when all three dims are
        // present.
        for (var zIdx = 0; zIdx < props.DimZ; ++zIdx)
        {
            for (var yIdx = 0; yIdx < props.DimY; ++yIdx)
            {
                for (var xIdx = 0; xIdx < props.DimX; ++xIdx)
                {
                    var xIndexBase = props.VoxelSizeX * xIdx;
                    var yIndexBase = props.VoxelSizeY * yIdx;
                    var zIndexBase = props.VoxelSizeZ * zIdx;

                    for (var zSub = 0; zSub < props.VoxelSizeZ; ++zSub)
                    {
                        for (var ySub = 0; ySub < props.VoxelSizeY; ++ySub)
                        {
                            for (var xSub = 0; xSub < props.VoxelSizeX; ++xSub)
                            {
                                // Skips sub-cells of a voxel that extend past the grid edge when
                                // the dimension is not a multiple of the voxel size.
                                if (xIndexBase + xSub >= props.DimX ||
                                    yIndexBase + ySub >= props.DimY ||
                                    zIndexBase + zSub >= props.DimZ)

                                    continue;

                                // Adding 0.5 places the point at the cell's centre, e.g. Lower.X
                                // 0, cell length 10 and cell 3 give 35.
                                var xc = props.Lower.X + (xIndexBase + xSub + 0.5) * voxLengthX;
                                var yc = props.Lower.Y + (yIndexBase + ySub + 0.5) * voxLengthY;

                                // Create the block. We need to jump through some extra hoops to try and rotate each Block
                                // around origin - i.e. origin as defined by the Model.
                                // Ideally would use RxMath.RxAffine3 to generate compound transformation matrix but doing manually for now.
                                var block = new Block(
                                    cosOrientation * xc - sinOrientation * yc + props.Origin.X,
                                    sinOrientation * xc + cosOrientation * yc + props.Origin.Y,
                                    props.Lower.Z + (zIndexBase + zSub + .5) * voxLengthZ + props.Origin.Z,
                                    voxLengthX,
                                    voxLengthY,
                                    voxLengthZ);

                                _blockIndex[blockIdx++] = block;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The index must be below the number of blocks, or the array access throws.
    /// </summary>
    public Block GetBlockGeometry(ulong blockIdx)
    {
        return _blockIndex[blockIdx];
    }

    private readonly Block[] _blockIndex;
    private readonly VulcanLegacyReader _reader;
    private readonly Vertex3D _origin;
    /// <summary>
    /// Radians, set once in the constructor.
    /// </summary>
    private double _bearing;
}

/// <summary>
/// Value type holding a block's centroid and edge lengths. Because it is a struct, Update changes
/// only the copy it is called on, and a copy returned by GetBlockGeometry does not alter the stored
/// array entry.
/// </summary>
public struct Block(double centroidX, double centroidY, double centroidZ, double lengthX, double lengthY, double lengthZ)
{
    public double CentroidX { get; private set; } = centroidX;
    public double CentroidY { get; private set; } = centroidY;
    public double CentroidZ { get; private set; } = centroidZ;
    public double LengthX { get; private set; } = lengthX;
    public double LengthY { get; private set; } = lengthY;
    public double LengthZ { get; private set; } = lengthZ;

    public void Update(
        double centroidX,
        double centroidY,
        double centroidZ,
        double lengthX,
        double lengthY,
        double lengthZ)
    {
        CentroidX = centroidX;
        CentroidY = centroidY;
        CentroidZ = centroidZ;
        LengthX = lengthX;
        LengthY = lengthY;
        LengthZ = lengthZ;
    }

    public override string ToString()
    {
        return $"({CentroidX}, {CentroidY}, {CentroidZ}), ({LengthX} x {LengthY} x {LengthZ})";
    }
}
