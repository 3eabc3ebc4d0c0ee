/*
 * EF Core context for the EntityLink table, mapped by EntityLinkMap. The path-based and
 * parameterless constructors build a SQLite connection string that OnConfiguring applies. The
 * option-based constructors leave it empty, so only the supplied options configure the provider.
 */
using Microsoft.EntityFrameworkCore;
using BrabeNix.EntityLinks.Mapping;

namespace BrabeNix.EntityLinks.Peristence
{
    public class EntityLinksDbContext : DbContext
    {
        private string connString = "";

        public EntityLinksDbContext(string dbFilePath)
        {
            connString = "Data Source=" + dbFilePath;
        }

        public EntityLinksDbContext () {
        connString = "Data Source=DefaultEntityLinks.db;";
        }

        protected EntityLinksDbContext(DbContextOptions options) : base(options)
        {
        }

        public EntityLinksDbContext(DbContextOptions<EntityLinksDbContext> options) : base(options)
        {
        }

        public DbSet<EntityLink> EntityLinks { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {

            // Skipped when options were supplied, so those options alone configure the provider.
            if (!string.IsNullOrEmpty(connString))
                _ = optionsBuilder.UseSqlite(connString);



        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfiguration(new EntityLinkMap());
        }



    }
}
