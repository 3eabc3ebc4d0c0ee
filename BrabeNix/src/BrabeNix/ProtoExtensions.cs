/*
 * Maps Hub API protobuf messages to the library's descriptor types and sorts them into folder
 * listings. ToNexusObjectDescriptor picks a descriptor class by entity type, and for datasets also
 * by dataset type. Every class receives the same five values: entity id, name, description,
 * version id and branch id. AddContent then places a descriptor into the matching collection of a
 * NexusObjectDescriptorsResponse. Unknown entity or dataset types throw NotSupportedException,
 * while AddContent returns false for descriptors that have no matching collection.
 */
using Hub.Api.Mm.V1.Catalog;
using Hub.Api.Mm.V1.Dataset;
using Hub.Api.Mm.V1.Publish;
using System;

namespace BrabeNix
{
    public static class ProtoExtensions
    {
        public static CatalogEntryDescriptor ToCatalogEntryDescriptor(this CatalogEntry catalogEntry)
        {
            if (catalogEntry == null)
                throw new ArgumentNullException(nameof(catalogEntry), $"{nameof(ReferencedEntityInfo)} cannot be null");

            // Only the reference's entity id and the entry's name are carried over.
            return new CatalogEntryDescriptor(catalogEntry.Reference.EntityId, catalogEntry.Name);
        }

        public static NexusObjectDescriptor ToNexusObjectDescriptor(this ReferencedEntityInfo refEntityInfo)
        {
            if (refEntityInfo == null)
                throw new ArgumentNullException(nameof(refEntityInfo), $"{nameof(ReferencedEntityInfo)} cannot be null");

            switch (refEntityInfo.Info.Type)
            {
                // Site entities become TenancyDescriptor and Catalog entities become
                // NexusFolderDescriptor. The remaining cases map to the descriptors named after
                // them.
                case EntityInfo.Types.Type.Site:
                    return new TenancyDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);

                case EntityInfo.Types.Type.Workspace:
                    return new WorkspaceDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);

                case EntityInfo.Types.Type.Project:
                    return new ProjectDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);

                case EntityInfo.Types.Type.Catalog:
                    return new NexusFolderDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);

                case EntityInfo.Types.Type.Dataset:
                    // Four dataset types are mapped: Blob to a file descriptor,
                    // GeometryPolywireframe to a wireframe descriptor, and DrillholeCollection and
                    // ApplicationSpecific to their own descriptors. Any other dataset type throws.
                    switch (refEntityInfo.Info.DatasetInfo.Type)
                    {
                        case DatasetType.Blob:
                            return new NexusFileDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);
                        case DatasetType.GeometryPolywireframe:
                            return new NexusWireFrameDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);
                        case DatasetType.DrillholeCollection:
                            return new NexusDrillHoleCollectionDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);
                        case DatasetType.ApplicationSpecific:
                            return new NexusAppSpecificObjectDescriptor(refEntityInfo.Reference.EntityId, refEntityInfo.Metadata.Name, refEntityInfo.Metadata.Description, refEntityInfo.Reference.VersionId, refEntityInfo.Reference.BranchId);
                        default:
                            throw new NotSupportedException($"Dataset type {refEntityInfo.Info.DatasetInfo.Type} is not supported.");
                    }

                default:
                    throw new NotSupportedException($"Entity type {refEntityInfo.Info.Type} is not supported.");
            }
        }

        public static bool AddContent(this NexusObjectDescriptorsResponse folderContent, NexusObjectDescriptor objectDescriptor)
        {
            // A null descriptor matches no type pattern, so it falls to default and returns false
            // without adding anything.
            switch (objectDescriptor)
            {
                case NexusFolderDescriptor folderDescriptor:
                    folderContent.Folders.Add(folderDescriptor);
                    break;

                case NexusFileDescriptor fileDescriptor:
                    folderContent.Files.Add(fileDescriptor);
                    break;
                
                case NexusDrillHoleCollectionDescriptor drillHoleCollectionDescriptor:
                    folderContent.DrillHolecollections.Add(drillHoleCollectionDescriptor);
                    break;

                case NexusWireFrameDescriptor nexusWireFrameDescriptor:
                    folderContent.WireFrames.Add(nexusWireFrameDescriptor);
                    break;

                case NexusAppSpecificObjectDescriptor nexusAppSpecificObjectDescriptor:
                    folderContent.AppSpecificObjects.Add(nexusAppSpecificObjectDescriptor);
                    break;

                default:
                    return false;
            }

            return true;
        }
    }
}
