/*
 * Holds the header values of a version 3 block model as its reader fills them in. Subblock facts
 * are derived from the two tree heights rather than stored.
 */
using Lanbedex.Importers.Common.Geometry;

using System.Collections.Generic;

namespace Lanbedex.Importers.Surpac.BlockModel.V3
{
    internal class SurpacBMPropertiesV3 : ISurpacBlockModelProperties
    {
        public Dictionary<int, string> StringTable { get; } = new Dictionary<int, string>();

        public string ModelName { get; internal set; }
        public string ModelDescription { get; internal set; }

        public Vertex3D Origin { get; internal set; }
        public double ExtentsX { get; internal set; }
        public double ExtentsY { get; internal set; }
        public double ExtentsZ { get; internal set; }

        public int BlockTreeHeight { get; internal set; }
        public int SubBlockTreeHeight { get; internal set; }

        /// <summary>
        /// True only when the subblock tree is deeper than the block tree; equal heights, e.g. 3
        /// and 3, give false.
        /// </summary>
        public bool HasSubBlocks { get { return SubBlockTreeHeight > BlockTreeHeight; } }

        /// <summary>
        /// Every axis reports SubBlockTreeHeight as its count, so all three are equal; a zero or
        /// negative height yields 0.
        /// </summary>
        public int SubBlockCountX { get { return SubBlockTreeHeight > 0 ? SubBlockTreeHeight : 0; } }
        public int SubBlockCountY { get { return SubBlockTreeHeight > 0 ? SubBlockTreeHeight : 0; } }
        public int SubBlockCountZ { get { return SubBlockTreeHeight > 0 ? SubBlockTreeHeight : 0; } }

        /// <summary>
        /// Stream position just after the header and attributes, where block records begin.
        /// </summary>
        public long BlockDataOffset { get; internal set; }
    }
}
