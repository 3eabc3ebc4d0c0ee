/*
 * Extends ObjectInfo with a version id and branch id and adds them to its value equality. Two
 * VersionInfo values are equal only when the base fields match and both ids match. The hash
 * combines the base hash with the two ids.
 */
using System;

namespace BrabeNix
{
    public class VersionInfo : ObjectInfo, IEquatable<VersionInfo>
    {
        public string VersionId { get; set; } = string.Empty;

        public string BranchId { get; set; } = string.Empty;

        public VersionInfo()
        { }

        public VersionInfo(ObjectType objectType, string name, ulong size, DateTimeOffset lastModified, string versionId, string branchId, string? subType = null)
            : base(objectType, name, size, lastModified, subType)
        {
            VersionId = versionId;
            BranchId = branchId;
        }

        /// <summary>
        /// Copies all five base fields, including ObjectSubType, from an existing ObjectInfo. A
        /// null objectInfo throws while the base arguments are being read, before this body runs.
        /// </summary>
        public VersionInfo(ObjectInfo objectInfo, string versionId, string branchId)
            : base(objectInfo.ObjectType, objectInfo.Name, objectInfo.Size, objectInfo.LastModified, objectInfo.ObjectSubType)
        {
            VersionId = versionId;
            BranchId = branchId;
        }

        /// <summary>
        /// A plain ObjectInfo is not a VersionInfo, so the cast yields null and the comparison
        /// returns false.
        /// </summary>
        public override bool Equals(object obj) =>
            Equals(obj as VersionInfo);

        public bool Equals(VersionInfo other)
        {
            // This check goes through VersionInfo's == operator, which tests its left side with is
            // null, so it does not recurse back into Equals.
            if (other == null)
            {
                return false;
            }

            return base.Equals(other) && VersionId == other.VersionId && BranchId == other.BranchId;
        }

        public override int GetHashCode() =>
            HashCode.Combine(base.GetHashCode(), VersionId, BranchId);

        public static bool operator ==(VersionInfo left, VersionInfo right)
        {
            if (left is null)
            {
                return right is null;
            }

            return left.Equals(right);
        }

        public static bool operator !=(VersionInfo left, VersionInfo right) =>
            !(left == right);
    }
}
