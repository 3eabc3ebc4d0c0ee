/*
 * Three ToVersionInfo overloads turn hub responses into VersionInfo. Two read type, name,
 * timestamp, version and branch from an entity info or a full entity, and share ToObjectType and
 * ToDateTimeOffset; missing nested parts give null or default values rather than exceptions. The
 * third pairs a published Reference with an existing ObjectInfo.
 */
using System;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Dataset;
using Hub.Api.Mm.V1.Publish;

namespace BrabeNix
{
    /// <summary>
    /// Builds the local version info of a hub entity: its type, name, timestamp and the version
    /// and branch it was read at.
    /// </summary>
    public static class VersionInfoExtensions
    {
        public static VersionInfo ToVersionInfo(this ReferencedEntityInfo referencedEntityInfo)
        {
            // A missing Info gives null for both arguments, which ToObjectType maps to Unknown.
            var objectType = ToObjectType(referencedEntityInfo.Info?.Type, referencedEntityInfo.Info?.DatasetInfo?.Type);
            // App-specific datasets get the fixed CustomDataSetTypeUrl as their subtype, since
            // this info holds no packed dataset to read a type URL from; other types get null.
            return new VersionInfo(objectType,
                referencedEntityInfo.Metadata?.Name,
                0,
                ToDateTimeOffset(referencedEntityInfo.Metadata),
                referencedEntityInfo.Reference?.VersionId,
                referencedEntityInfo.Reference?.BranchId,
                objectType == ObjectType.AppSpecificDataSet ? CustomDataSetTypeUrl : null);
        }

        /// <summary>
        /// The subtype is the type URL of the packed dataset, which is how app-specific content is
        /// told apart.
        /// </summary>
        public static VersionInfo ToVersionInfo(this ReferencedEntity referencedEntity)
        {
            var entity = referencedEntity.Entity;
            // A catalog makes the entity a Folder whatever else it holds; otherwise it is read as
            // a dataset, so an entity with neither ends as Unknown through a null dataset type.
            var objectType = entity?.Catalog != null ? ObjectType.Folder : ToObjectType(EntityInfo.Types.Type.Dataset, entity?.Dataset?.Type);
            return new VersionInfo(objectType,
                entity?.Metadata?.Name,
                0,
                ToDateTimeOffset(entity?.Metadata),
                referencedEntity.Reference?.VersionId,
                referencedEntity.Reference?.BranchId,
                entity?.Dataset?.Obj?.TypeUrl);
        }

        /// <summary>
        /// A published reference with the local object's info.
        /// </summary>
        public static VersionInfo ToVersionInfo(this Reference reference, ObjectInfo objectInfo)
        {
            // Type, name and timestamp come from objectInfo and only version and branch from
            // reference; a null reference throws NullReferenceException.
            return new VersionInfo(objectInfo, reference.VersionId, reference.BranchId);
        }

        private const string CustomDataSetTypeUrl = "type.googleapis.com/BrabeNix.Data.CustomDataSet";

        /// <summary>
        /// A missing metadata or timestamp gives DateTimeOffset.MinValue rather than null.
        /// </summary>
        private static DateTimeOffset ToDateTimeOffset(EntityMetadata metadata) =>
            metadata?.Timestamp?.ToDateTimeOffset() ?? DateTimeOffset.MinValue;

        private static ObjectType ToObjectType(EntityInfo.Types.Type? type, DatasetType? datasetType)
        {
            // For example Dataset with Blob gives File, while any other entity type, or a null
            // type, gives Unknown.
            if (type == EntityInfo.Types.Type.Catalog)
                return ObjectType.Folder;
            if (type != EntityInfo.Types.Type.Dataset)
                return ObjectType.Unknown;
            switch (datasetType)
            {
                case DatasetType.Blob:
                    return ObjectType.File;
                case DatasetType.ApplicationSpecific:
                    return ObjectType.AppSpecificDataSet;
                case DatasetType.DrillholeCollection:
                    return ObjectType.DrillholeCollection;
                case DatasetType.GeometryPolywireframe:
                    return ObjectType.GeometryPolywireframe;
                default:
                    return ObjectType.Unknown;
            }
        }
    }
}
