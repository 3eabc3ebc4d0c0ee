/*
 * Holds the header values of a version 4 block model, set through internal setters by the reader.
 * StringTable caches alphanumeric block values by index; it is filled as blocks are read and
 * cleared by Reset. BlockDataOffset is where Reset places the stream. Each block's size is
 * compared against ExtentsX, ExtentsY and ExtentsZ, and a match ends reading.
 */
using Lanbedex.Importers.Common.Geometry;
using System.Collections.Generic;

namespace Lanbedex.Importers.Surpac.BlockModel.V4
{
    internal class SurpacBMPropertiesV4 : ISurpacBlockModelProperties
    {
        public string ModelName { get; internal set; }

        public string ModelDescription { get; internal set; }

        public Vertex3D Origin { get; internal set; }

        public double ExtentsX { get; internal set; }

        public double ExtentsY { get; internal set; }

        public double ExtentsZ { get; internal set; }

        public int BlockTreeHeight { get; internal set; }

        public int SubBlockTreeHeight { get; internal set; }

        /// <summary>
        /// All three counts must be positive; counts of 4, 4 and 0 give false.
        /// </summary>
        public bool HasSubBlocks => 
            SubBlockCountX > 0 && SubBlockCountY > 0 && SubBlockCountZ > 0;

        public int SubBlockCountX { get; internal set; }

        public int SubBlockCountY { get; internal set; }

        public int SubBlockCountZ { get; internal set; }

        /// <summary>
        /// A block that stores index -n with inline text adds entry n, and later blocks refer to
        /// that text by n; index 0 means the column default.
        /// </summary>
        public Dictionary<int, string> StringTable { get; } = new Dictionary<int, string>();

        /// <summary>
        /// The stream position where block records begin, set while reading the header.
        /// </summary>
        public long BlockDataOffset { get; internal set; }

        /// <summary>
        /// Gets the flags non-standard flags.
        /// </summary>
        internal int Flags { get; set; }

        /// <summary>
        /// True if the flags have the short levels bit flag set.
        /// </summary>
        internal bool ShortLevels => (Flags & 2) == 2;

        // ####### FOLLOWING ARE VERSION 4 ONLY FLAGS ########

        public double UserExtentsX { get; internal set; }

        public double UserExtentsY { get; internal set; }

        public double UserExtentsZ { get; internal set; }

        internal bool HasPostStringTable { get; set; }
    }
}
