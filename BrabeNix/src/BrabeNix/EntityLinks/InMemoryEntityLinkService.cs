/*
 * Keeps entity links in memory in a dictionary keyed by project path. Adding a link raises
 * EntityLinkChanged with a null previous status. Each update that reports a change raises it with
 * the status read before the mutation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.EntityLinks
{
    public class InMemoryEntityLinkService : BaseEntityLinkService, IEntityLinkService
    {
        private Dictionary<string, EntityLink> _entityLinks = new Dictionary<string, EntityLink>();

        public InMemoryEntityLinkService()
        {
        }

        public void Clear()
        {
            _entityLinks.Clear();
        }

        public Task RemoveAsync(string projectPath)
        {
            // The indexer throws KeyNotFoundException for an unknown path, and nothing is raised
            // on removal.
            var toRemove = _entityLinks[projectPath];

            _entityLinks.Remove(projectPath);

            return Task.CompletedTask;
        }

        public EntityLink GetEntityLink(string projectPath)
        {
            if (!_entityLinks.ContainsKey(projectPath))
                return null;

            return _entityLinks[projectPath];
        }

        protected override bool ProcessUpdate(EntityLink entityLink, Func<bool> UpdateFunction)
        {

            // Read before UpdateFunction runs, because the mutator changes the fields Status
            // derives from.
            var previousStatus = entityLink.Status;
            if (!UpdateFunction())
            {
                return false;
            }
            OnEntityLinkChanged(new EntityLinkStatusChangedEventArgs(entityLink, previousStatus));
            return true;


        }

        public IEnumerable<EntityLink> GetEntityLinks()
        {
            // Returns the live Values view, so later adds and removes show through, and changing
            // the dictionary while enumerating throws.
            return _entityLinks.Values;
        }

        public Task AddEntityLinkAsync(EntityLink entityLink)
        {
            // Duplicates are detected by project path, although the message shows the entity id.
            if (_entityLinks.ContainsKey(entityLink.ProjectPath))
                throw new System.InvalidOperationException($"EntityLink with id {entityLink.EntityId} already exists.");
            _entityLinks[entityLink.ProjectPath] = entityLink;



            OnEntityLinkChanged(new EntityLinkStatusChangedEventArgs(entityLink, null));

            return Task.CompletedTask;
        }
    }
}
