/*
 * Exposes a block model's header values as read-only properties: name, description, origin,
 * extents along each axis, tree heights, sub-block counts and flag, a table of strings keyed by
 * integer, and a 64-bit offset.
 */
using Lanbedex.Importers.Common.Geometry;
using System.Collections.Generic;

namespace Lanbedex.Importers.Surpac.BlockModel
{
    public interface ISurpacBlockModelProperties
    {
        string ModelName { get; }
        string ModelDescription { get; }
        Vertex3D Origin { get; }
        double ExtentsX { get; }
        double ExtentsY { get; }
        double ExtentsZ { get; }
        int BlockTreeHeight { get; }
        int SubBlockTreeHeight { get; }
        bool HasSubBlocks { get; }
        int SubBlockCountX { get; }
        int SubBlockCountY { get; }
        int SubBlockCountZ { get; }
        /// <summary>
        /// The type is a mutable Dictionary, so callers can change its entries even though the
        /// property has no setter.
        /// </summary>
        Dictionary<int, string> StringTable { get; }
        long BlockDataOffset { get; }
    }
}
