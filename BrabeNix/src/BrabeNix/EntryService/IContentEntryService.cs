using System.Threading.Tasks;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Publish;

namespace BrabeNix.EntryService
{
    /// <summary>
    /// Entry service for one kind of content, chosen through CanHandle by object type and optional
    /// subtype.
    /// </summary>
    public interface IContentEntryService : IEntryService
    {
        /// <summary>
        /// A null subtype means the match is made on the object type alone.
        /// </summary>
        bool CanHandle(ObjectType objectType, string objectSubType = null);
        Task<ProjectEntry> GetEntryAsync(string projectPath);

        /// <summary>
        /// Converts a Project entry to an entity.
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        Task<Entity> GetEntityAsync(string projectPath);
        /// <summary>
        /// Executed after obtaining a content entity from Hub to try to sync the entity values with the local environment. 
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        Task<bool> PostObtainEntityAsync(string projectPath, ObjectInfo objectInfo, ReferencedEntity entity);

        /// <summary>
        /// Executed before the publish action to process the entity and sync the current local values with the entity in order to publish the most up to date values.
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        Task<bool> PrePublishEntityAsync(string projectPath, Entity modifiedEntity);

    }
}
