using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Publish;
using BrabeNix.EntityLinks;

namespace BrabeNix.Stage
{
    /// <summary>
    /// One entry waiting to be published: its link, its stage index, the index of the entry it
    /// was staged under, and the entity data to publish.
    /// </summary>
    public class StagedEntry
    {
        public StagedEntry(long index, long? parentIndex, EntityLink entityLink, Entity entryData)
        {
            Index = index;
            ParentIndex = parentIndex;
            EntityLink = entityLink;
            EntryData = entryData;
        }

        public long Index { get; }
        public long? ParentIndex { get; set; }
        public EntityLink EntityLink { get; }
        public Entity EntryData { get; set; }

        public string ProjectPath => EntityLink.ProjectPath;
        public ObjectInfo ObjectInfo => EntityLink.ProjectEntryObjectInfo;

        /// <summary>
        /// The hub's head the publish goes onto; empty when the entity exists only locally.
        /// </summary>
        public Reference RemoteReference => EntityLink.RemoteReference;

        /// <summary>
        /// The version the local entry was last in step with; null when it never was.
        /// </summary>
        public Reference LocalReference => EntityLink.CommonReference;

        /// <summary>
        /// A new entity is published under the id its link already carries, so catalogs that list
        /// it by that id stay valid.
        /// </summary>
        public PublishRequest ToPublishRequest()
        {
            return new PublishRequest
            {
                Entity = EntryData,
                Head = EntityLink.IsExistingRemoteEntity ? RemoteReference : new Reference { EntityId = EntityLink.EntityId },
            };
        }
    }
}
