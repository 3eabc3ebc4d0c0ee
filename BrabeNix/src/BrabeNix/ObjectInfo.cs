/*
 * Describes a stored object by its name, size, type, optional subtype and last-modified time, and
 * gives it value equality. Equals, GetHashCode and the == operators all use the same four fields:
 * Name, Size, LastModified and ObjectType. Two objects that differ only in ObjectSubType are
 * therefore equal and hash alike.
 */
using System;

namespace BrabeNix
{
    public class ObjectInfo : IEquatable<ObjectInfo>
    {
        public string Name { get; set; } = string.Empty;

        public ulong Size { get; set; }

        public ObjectType ObjectType { get; set; }

        public string? ObjectSubType { get; set; }

        public DateTimeOffset LastModified { get; set; } = DateTimeOffset.MinValue;

        public ObjectInfo() =>
            ObjectType = ObjectType.Unknown;

        public ObjectInfo(ObjectType objectType) =>
            ObjectType = objectType;

        public ObjectInfo(ObjectType objectType, string name, ulong size, DateTimeOffset lastModified, string? subType = null)
        {
            ObjectType = objectType;
            Name = name;
            Size = size;
            LastModified = lastModified;
            ObjectSubType = subType;
        }

        /// <summary>
        /// The as cast yields null for any object that is not an ObjectInfo, so such objects
        /// compare unequal.
        /// </summary>
        public override bool Equals(object obj) =>
            Equals(obj as ObjectInfo);

        public bool Equals(ObjectInfo other)
        {
            // This check goes through the overloaded == operator, which tests its left side with
            // is null, so it does not recurse back into Equals.
            if (other == null)
            {
                return false;
            }

            // DateTimeOffset.Equals compares UTC instants, so the same moment written with
            // different offsets counts as equal.
            return (Name == other.Name) &&
                   (Size == other.Size) &&
                   (LastModified.Equals(other.LastModified)) &&
                   (ObjectType == other.ObjectType);
        }

        public override int GetHashCode() =>
            HashCode.Combine(Name, Size, LastModified, ObjectType);

        /// <summary>
        /// Testing left for null first avoids calling Equals on null; null == null gives true.
        /// </summary>
        public static bool operator ==(ObjectInfo left, ObjectInfo right)
        {
            if (left is null)
            {
                return right is null;
            }

            return left.Equals(right);
        }

        public static bool operator !=(ObjectInfo left, ObjectInfo right) =>
            !(left == right);
    }
}
