/*
 * Records the EF Core model for EntityLinksDbContext as of the latest migration: a single
 * EntityLink entity stored in the EntityLinks table and keyed by ProjectPath. EF Core tooling
 * compares this snapshot with the live model to work out what the next migration must change. It
 * therefore has to stay in step with the table that the Initial migration creates.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using BrabeNix.EntityLinks.Peristence;

#nullable disable

namespace BrabeNix.Migrations
{
    [DbContext(typeof(EntityLinksDbContext))]
    partial class EntityLinksDbContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "3.1.32");

            modelBuilder.Entity("BrabeNix.EntityLinks.EntityLink", b =>
                {
                    b.Property<string>("ProjectPath")
                        .HasColumnType("TEXT");

                    b.Property<string>("CommonVersionInfo")
                        .HasColumnType("TEXT");

                    b.Property<string>("EntityId")
                        .HasColumnType("TEXT");

                    b.Property<bool>("IsExistingProjectEntry")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsExistingRemoteEntity")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ProjectEntryObjectInfo")
                        .HasColumnType("TEXT");

                    b.Property<string>("RemoteVersionInfo")
                        .HasColumnType("TEXT");

                    b.Property<string>("TrackedBranchId")
                        .HasColumnType("TEXT");

                    b.Property<string>("TrackedVersionId")
                        .HasColumnType("TEXT");

                    // Making ProjectPath the primary key makes it required, which is why the
                    // migration declares only that string column non-nullable, and it allows one
                    // link row per project path.
                    b.HasKey("ProjectPath");

                    b.ToTable("EntityLinks");
                });
#pragma warning restore 612, 618
        }
    }
}
