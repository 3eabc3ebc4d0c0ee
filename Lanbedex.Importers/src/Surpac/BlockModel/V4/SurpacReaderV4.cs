/*
 * Reads a version 4 block model header, whose subblock counts may differ per axis, and decodes 32-
 * or 64-bit octant codes into block centroids and sizes. The constructor reads the names, flags,
 * heights and counts, origin, extents and user extents, then builds the rotation provider, skips a
 * padding word, reads attributes and an optional trailing string table, derives the subblock tree
 * height and records where block data begins. GetBlockReadParams picks the code width from that
 * height, and GetBlockDimensions walks the code level by level, splitting Z, then Y, then X while
 * each axis still has levels left.
 */
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;
using Lanbedex.Importers.Surpac.BlockModel.Rotation;

using System;
using System.IO;

namespace Lanbedex.Importers.Surpac.BlockModel.V4
{
    internal sealed class SurpacReaderV4 : SurpacReaderBase
    {
        internal SurpacReaderV4(Stream baseStream, bool rotated, bool closeStreamOnDispose = true) : base(baseStream, closeStreamOnDispose)
        {
            PropertiesV4 = new SurpacBMPropertiesV4();
            PropertiesV4.ModelName = BinaryReader.BaseStream.ReadNullTerminatedString();
            PropertiesV4.ModelDescription = BinaryReader.BaseStream.ReadNullTerminatedString();
            PropertiesV4.Flags = BinaryReader.ReadInt32BE();
            PropertiesV4.BlockTreeHeight = BinaryReader.ReadInt32BE();
            PropertiesV4.SubBlockCountX = BinaryReader.ReadInt32BE();
            // With ShortLevels set, the Y and Z counts are stored separately; otherwise the X
            // count serves all three axes.
            if (PropertiesV4.ShortLevels)
            {
                PropertiesV4.SubBlockCountY = BinaryReader.ReadInt32BE();
                PropertiesV4.SubBlockCountZ = BinaryReader.ReadInt32BE();
            }
            else
            {
                PropertiesV4.SubBlockCountY = PropertiesV4.SubBlockCountX;
                PropertiesV4.SubBlockCountZ = PropertiesV4.SubBlockCountX;
            }

            PropertiesV4.Origin = ReadVertex3D();
            PropertiesV4.ExtentsX = BinaryReader.ReadDoubleBE();
            PropertiesV4.ExtentsY = BinaryReader.ReadDoubleBE();
            PropertiesV4.ExtentsZ = BinaryReader.ReadDoubleBE();
            PropertiesV4.UserExtentsX = BinaryReader.ReadDoubleBE();
            PropertiesV4.UserExtentsY = BinaryReader.ReadDoubleBE();
            PropertiesV4.UserExtentsZ = BinaryReader.ReadDoubleBE();

            RotationProvider = GenerateRotationProvider(rotated);

            // Read only to advance the stream; the value is not used.
            var padding = BinaryReader.ReadInt32BE();
            ReadAttributes();
            PropertiesV4.HasPostStringTable = BinaryReader.ReadInt32BE() == 1;
            // The strings are read and discarded so the stream ends up at the block data.
            if (PropertiesV4.HasPostStringTable)
            {
                // Ignore the string table
                var tableCount = BinaryReader.ReadInt32BE();
                for (int i = 0; i < tableCount; i++)
                {
                    var str = BinaryReader.BaseStream.ReadNullTerminatedString();
                }
            }

            // The deepest axis sets the tree height; e.g. counts 3, 5 and 2 give 5, which later
            // chooses the 32-bit code.
            PropertiesV4.SubBlockTreeHeight = Math.Max(PropertiesV4.SubBlockCountX, Math.Max(PropertiesV4.SubBlockCountY, PropertiesV4.SubBlockCountZ));
            
            PropertiesV4.BlockDataOffset = BinaryReader.BaseStream.Position;
        }

        private SurpacBMPropertiesV4 PropertiesV4
        {
            get
            {
                return Properties as SurpacBMPropertiesV4;
            }
            set
            {
                Properties = value;
            }
        }

        internal override void GetBlockDimensions(ulong octant, bool useAltMask, out Vertex3D centroid, out Vertex3D blockSize)
        {
            // The low four bits, or five with the alternate mask, give the level count; the
            // three-bit field mask starts just above them.
            ulong localOctant = octant & (ulong)(useAltMask ? 31 : 15);

            ulong mask = (ulong)(useAltMask ? 224 : 112);
            int shift = useAltMask ? 5 : 4;

            blockSize = new Vertex3D(PropertiesV4.ExtentsX, PropertiesV4.ExtentsY, PropertiesV4.ExtentsZ);
            centroid = PropertiesV4.Origin;
            int subBlockCountX = PropertiesV4.SubBlockCountX;
            int subBlockCountY = PropertiesV4.SubBlockCountY;
            int subBlockCountZ = PropertiesV4.SubBlockCountZ;
            while (localOctant > 0)
            {
                // Z uses the lowest bit of the field, then Y, then X, each only while that axis
                // has levels left. Example: counts all 1, extents 8, origin 0 and octant 0x31 set
                // Z and Y, so the centroid ends at (2,6,6).
                ulong indexAccumulator = (octant & mask) >> shift;
                int depth = 0;
                ulong maskIndex = 0x1;
                if (subBlockCountZ > 0)
                {
                    blockSize = blockSize * new Vertex3D(1.0d, 1.0d, 0.5d);
                    if ((indexAccumulator & maskIndex) == maskIndex)
                    {
                        centroid = centroid + new Vertex3D(0, 0, blockSize.Z);
                    }
                    depth++;
                    maskIndex <<= 1;

                    subBlockCountZ--;
                }
                if (subBlockCountY > 0)
                {
                    blockSize = blockSize * new Vertex3D(1.0d, 0.5d, 1.0d);
                    if ((indexAccumulator & maskIndex) == maskIndex)
                    {
                        centroid = centroid + new Vertex3D(0, blockSize.Y, 0);
                    }
                    depth++;
                    maskIndex <<= 1;

                    subBlockCountY--;
                }
                if (subBlockCountX > 0)
                {
                    blockSize = blockSize * new Vertex3D(0.5d, 1.0d, 1.0d);
                    if ((indexAccumulator & maskIndex) == maskIndex)
                    {
                        centroid = centroid + new Vertex3D(blockSize.X, 0, 0);
                    }
                    depth++;
                    maskIndex <<= 1;

                    subBlockCountX--;
                }

                // Moves past only the bits this level used, e.g. two bits once X has run out.
                mask <<= depth;
                shift += depth;
                localOctant--;
            }

            // Moves from the block's minimum corner to its centre.
            centroid = centroid + blockSize * 0.5;
        }

        protected override bool GetBlockReadParams(out ulong octant, out bool useAltMask)
        {
            if (PropertiesV4.SubBlockTreeHeight > 9)
            {
                octant = BinaryReader.ReadUInt64BE();
                // Swaps the two 32-bit halves of the big-endian value, so the level count lands in
                // the low bits that GetBlockDimensions masks.
                octant = ((octant & 0xFFFFFFFF) << 32) | ((octant & 0xFFFFFFFF00000000) >> 32);
                // Codes with every bit above bit 7 set and a zero low nibble return false,
                // whatever bits 4 to 7 hold.
                if ((octant & 0xFFFFFFFFFFFFFF0F) == 0xFFFFFFFFFFFFFF00)
                {
                    useAltMask = false;
                    return false;
                }
                // The alternate mask applies whenever ShortLevels is off, and with ShortLevels
                // only for heights above 15.
                useAltMask = PropertiesV4.ShortLevels ? PropertiesV4.SubBlockTreeHeight > 15 : true;
            }
            else
            {
                // Heights up to 9 use a 32-bit big-endian code with the standard mask.
                octant = BinaryReader.ReadUInt32BE();
                useAltMask = false;
            }

            return true;
        }
    }
}
