/*
 * Reads a version 3 block model header in the constructor, then decodes 32-bit octant codes into
 * block centroids and sizes. The constructor reads the names, checks the length, reads the tree
 * heights, origin and extents, then the rotation provider and attributes, and finally records
 * where block data starts. For each block, GetBlockReadParams reads one big-endian octant and
 * GetBlockDimensions walks its levels, halving the size on every axis and shifting the centroid
 * into the chosen child.
 */
using System;
using System.IO;

using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Surpac.BlockModel.Rotation;
using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.Surpac.BlockModel.V3
{
    internal sealed class SurpacReaderV3 : SurpacReaderBase
    {
        internal SurpacReaderV3(Stream baseStream, bool rotated, bool closeStreamOnDispose = true) : base(baseStream, closeStreamOnDispose)
        {
            PropertiesV3 = new SurpacBMPropertiesV3();
            PropertiesV3.ModelName = BinaryReader.BaseStream.ReadNullTerminatedString();
            PropertiesV3.ModelDescription = BinaryReader.BaseStream.ReadNullTerminatedString();

            // At least 56 bytes must remain after the two strings, or the reader throws before
            // reading the heights, origin and extents.
            int expectedHeaderSize = 56;
            if (BinaryReader.BaseStream.Length - BinaryReader.BaseStream.Position < expectedHeaderSize)
            {
                throw new Exception("Unexpected EOF encountered.");
            }

            PropertiesV3.BlockTreeHeight = BinaryReader.ReadInt32BE();
            PropertiesV3.SubBlockTreeHeight = BinaryReader.ReadInt32BE();

            PropertiesV3.Origin = ReadVertex3D();
            PropertiesV3.ExtentsX = BinaryReader.ReadDoubleBE();
            PropertiesV3.ExtentsY = BinaryReader.ReadDoubleBE();
            PropertiesV3.ExtentsZ = BinaryReader.ReadDoubleBE();

            // Runs only after the origin and extents are set; attributes follow, and the position
            // after them becomes the block data start.
            RotationProvider = GenerateRotationProvider(rotated);
            ReadAttributes();
            PropertiesV3.BlockDataOffset = BinaryReader.BaseStream.Position;
        }


        /// <summary>
        /// Typed view of the base Properties: the setter stores into the base, and the getter
        /// returns null if Properties holds another type.
        /// </summary>
        private SurpacBMPropertiesV3 PropertiesV3 { get { return Properties as SurpacBMPropertiesV3; } set { Properties = value; } }

        internal override void GetBlockDimensions(ulong octant, bool useAltMask, out Vertex3D centroid, out Vertex3D blockSize)
        {
            // Only the low 32 bits are used; the low four bits hold the level count, which may not
            // exceed 9.
            uint localOctant = (uint)octant;
            uint depth = localOctant & 0xF;
            if (depth > (uint)9) { throw new Exception("Invalid octant index for Surpac V3 block model"); }

            int currentDepth = Properties.SubBlockTreeHeight;

            blockSize = new Vertex3D(Properties.ExtentsX, Properties.ExtentsY, Properties.ExtentsZ);
            centroid = Properties.Origin;

            while (depth > 0)
            {
                // Takes the three bits for the current level, counting down from
                // SubBlockTreeHeight, above the four count bits. Example: height 1, extents 8,
                // origin 0 and octant 0x41 give x=4, so X moves +4 and the centroid ends at
                // (6,2,2).
                var x = ((localOctant & (0x70 << ((currentDepth - 1) * 3))) & 0xFFFFFFF0L) >> ((currentDepth - 1) * 3 + 4);
                blockSize /= 2.0d;
                if ((x & 0x4) == 0x4)
                {
                    centroid = centroid + new Vertex3D(blockSize.X, 0, 0);
                }
                if ((x & 0x2) == 0x2)
                {
                    centroid = centroid + new Vertex3D(0, blockSize.Y, 0);
                }
                if ((x & 0x1) == 0x1)
                {
                    centroid = centroid + new Vertex3D(0, 0, blockSize.Z);
                }
                depth--;
                currentDepth--;
            }

            // Up to here the centroid is the block's minimum corner; adding half the size moves it
            // to the centre.
            centroid = centroid + blockSize / 2.0d;
        }

        protected override bool GetBlockReadParams(out ulong octant, out bool useAltMask)
        {
            // A height of 10 would need 34 bits (3 per level plus 4), more than the 32-bit code
            // holds, so deeper trees are rejected before any bytes are read.
            if (Properties.SubBlockTreeHeight > 9) { throw new Exception("Invalid octree depth for Surpac V3 Block Model."); }

            octant = BinaryReader.ReadUInt32BE();
            useAltMask = false;

            return true;
        }
    }
}
