/*
 * Entity Framework Core context for PostgreSQL through Npgsql, mapping four tables (user,
 * computer, application_version and data_map) onto the plain property classes below. OnConfiguring
 * uses connection_ only when the options were not already configured by whoever built the context.
 * OnModelCreating sets each entity's table, key and lower-case column names, so the property names
 * never reach the database.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace Lanbedex.Drillhole.V2
{
    /// <summary>
    /// Javelin Data Context: the users, computers and application versions that used the drillhole service,
    /// and the collection maps the host writes (each map id's CollectionData, serialized).
    /// The tables are in Javelin_Data_Context.sql.
    /// </summary>
    public partial class Javelin_Data_Context : DbContext
    {
        /// <summary>
        /// Connection built from the datasource the host hands in
        /// </summary>
        private NpgsqlConnection connection_ = default;

        /// <summary>
        /// Each set queries and saves rows of one mapped table.
        /// </summary>
        public virtual DbSet<User> User { get; set; }

        public virtual DbSet<Computer> Computer { get; set; }

        public virtual DbSet<Application_Version> Application_Version { get; set; }

        public virtual DbSet<Data_Map> Data_Map { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // When options come in already configured, connection_ is not used at all.
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseNpgsql(connection_);
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<User>(entity =>
            {
                entity.ToTable("user");
                // The user name alone is the key, so two users with the same name collide.
                entity.HasKey(e => e.User_Name);
                entity.Property(e => e.User_Name).HasColumnName("user_name");
                entity.Property(e => e.User_Description).HasColumnName("user_description");
                // This column type stores no time zone offset, so writers and readers must agree
                // on which clock Created_At uses.
                entity.Property(e => e.Created_At).HasColumnName("created_at").HasColumnType("timestamp without time zone");
            });

            modelBuilder.Entity<Computer>(entity =>
            {
                entity.ToTable("computer");
                entity.HasKey(e => e.Computer_Name);
                entity.Property(e => e.Computer_Name).HasColumnName("computer_name");
                entity.Property(e => e.Computer_Fqdn).HasColumnName("computer_fqdn");
                entity.Property(e => e.Computer_Description).HasColumnName("computer_description");
            });

            modelBuilder.Entity<Application_Version>(entity =>
            {
                entity.ToTable("application_version");
                // Composite key: an application can have many versions, but each name and version
                // pair appears only once.
                entity.HasKey(e => new { e.Application_Name, e.Application_Version_1 });
                entity.Property(e => e.Application_Name).HasColumnName("application_name");
                // The property carries a _1 suffix because C# forbids a member named like its
                // enclosing class; the column keeps the plain name.
                entity.Property(e => e.Application_Version_1).HasColumnName("application_version");
                entity.Property(e => e.Application_Version_Description).HasColumnName("application_version_description");
            });

            modelBuilder.Entity<Data_Map>(entity =>
            {
                entity.ToTable("data_map");
                // Map_Id is the key, so writing a map id that already exists is an update, not a
                // second row.
                entity.HasKey(e => e.Map_Id);
                entity.Property(e => e.Map_Id).HasColumnName("map_id");
                entity.Property(e => e.Collection_Data).HasColumnName("collection_data");
            });
        }
    }

    public partial class User
    {
        public string User_Name { get; set; }
        public string User_Description { get; set; }
        public DateTime? Created_At { get; set; }
    }

    public partial class Computer
    {
        public string Computer_Name { get; set; }
        public string Computer_Fqdn { get; set; }
        public string Computer_Description { get; set; }
    }

    public partial class Application_Version
    {
        public string Application_Name { get; set; }
        public string Application_Version_1 { get; set; }
        public string Application_Version_Description { get; set; }
    }

    public partial class Data_Map
    {
        public string Map_Id { get; set; }
        /// <summary>
        /// The serialized map is stored as raw bytes, and this context does not interpret them.
        /// </summary>
        public byte[] Collection_Data { get; set; }
    }
}
