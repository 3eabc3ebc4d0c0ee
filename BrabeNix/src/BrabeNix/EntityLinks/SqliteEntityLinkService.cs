/*
 * Stores entity links in SQLite through EntityLinksDbContext, looked up by project path.
 * StartAsync applies migrations so the table exists before use. An update runs the mutator through
 * ProcessUpdate, raises the event, then attaches the link, marks it modified and saves
 * synchronously. Adds save first and then raise the event with no previous status.
 */
using Microsoft.EntityFrameworkCore;
using BrabeNix.EntityLinks.Peristence;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrabeNix.EntityLinks
{
    public class SqliteEntityLinkService : BaseEntityLinkService, IEntityLinkService, IStartable
    {
        private EntityLinksDbContext _dbContext;

        public SqliteEntityLinkService(EntityLinksDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task StartAsync()
        {
            await _dbContext.Database.MigrateAsync();
        }

        public void Clear()
        {
            // Loads every row and removes each tracked entity, then deletes them all in one save.
            foreach (var item in _dbContext.EntityLinks.ToList())
                _dbContext.EntityLinks.Remove(item);
            _dbContext.SaveChanges();
        }


        public async Task RemoveAsync(string projectPath)
        {

            var toRemove = GetEntityLink(projectPath);
            // Unlike the in-memory service, an unknown path is silently ignored.
            if (toRemove == null)
                return;

            _dbContext.EntityLinks.Remove(toRemove);
            await _dbContext.SaveChangesAsync();
        }



        protected override bool ProcessUpdate(EntityLink entityLink, Func<bool> UpdateFunction)
        {
            var previousStatus = entityLink.Status;
            if (!UpdateFunction())
            {
                return false;
            }
            // Handlers are notified before the save, so they see the change even if the save that
            // follows throws.
            OnEntityLinkChanged(new EntityLinkStatusChangedEventArgs(entityLink, previousStatus));

            // Attach begins tracking a link that the context may not be tracking yet. Marking it
            // Modified writes every mapped column, not only the changed ones.
            _dbContext.Attach(entityLink);
            _dbContext.Entry(entityLink).State = EntityState.Modified;
            _dbContext.SaveChanges();

            return true;
        }

        public EntityLink GetEntityLink(string projectPath)
        {
            return _dbContext.EntityLinks.FirstOrDefault(x => x.ProjectPath == projectPath);
        }

        public IEnumerable<EntityLink> GetEntityLinks()
        {
            // Materialised with ToList, so callers get a snapshot rather than a live query.
            return _dbContext.EntityLinks.ToList();
        }

        public async Task AddEntityLinkAsync(EntityLink entityLink)
        {

            if (_dbContext.EntityLinks.FirstOrDefault(x => x.ProjectPath == entityLink.ProjectPath) != null)
                throw new System.InvalidOperationException($"EntityLink with id {entityLink.EntityId} already exists.");


            await _dbContext.AddAsync(entityLink);
            await _dbContext.SaveChangesAsync();

            // No previous status is reported, matching the in-memory service.
            OnEntityLinkChanged(new EntityLinkStatusChangedEventArgs(entityLink, null));
        }
    }


}
