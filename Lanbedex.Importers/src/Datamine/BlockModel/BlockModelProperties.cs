/*
 * Holds a block model's grid settings as plain properties: cell counts along three axes and a
 * total, an origin, block sizes with a flag on how they are given, and minimum and maximum
 * extents; only code in this assembly can set them.
 */
namespace Lanbedex.Importers.Datamine.BlockModel;

public class BlockModelProperties
{
    public int NX { get; internal set; }
    public int NY { get; internal set; }
    public int NZ { get; internal set; }
    public int TotalBlocks { get; internal set; }
    public double XModelOrigin { get; internal set; }

    public double YModelOrigin { get; internal set; }

    public double ZModelOrigin { get; internal set; }

    public bool ImplicitBlockSize { get; internal set; }

    public double DX { get; internal set; }

    public double DY { get; internal set; }

    public double DZ { get; internal set; }
    public double MinX { get; internal set; }
    public double MaxX { get; internal set; }
    public double MinY { get; internal set; }
    public double MaxY { get; internal set; }
    public double MinZ { get; internal set; }
    public double MaxZ { get; internal set; }
}
