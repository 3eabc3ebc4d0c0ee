/*
 * EF Core's record of the model that NexusDataDbContext maps, which the tooling compares against
 * when it adds the next migration. It declares the AppSpecificData and RawData entities by name
 * with the columns, keys and indexes that Initial creates. A separate block then declares the
 * relation from AppSpecificData.RawData to RawData.AppSpecificDataEntries over RawDataId.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using BrabeNix.EntryService.AppSpecific;

#nullable disable

namespace BrabeNix.Migrations.NexusData
{
    [DbContext(typeof(NexusDataDbContext))]
    partial class NexusDataDbContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Must stay in step with the tables that Initial creates.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "3.1.32");

            // Entities are named by full type name strings, so these names must match the classes
            // in BrabeNix.EntryService.AppSpecific for the comparison to line up.
            modelBuilder.Entity("BrabeNix.EntryService.AppSpecific.AppSpecificData", b =>
                {
                    b.Property<string>("InternalId")
                        .HasColumnType("TEXT");

                    b.Property<int>("ClientId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("DataContent")
                        .HasColumnType("TEXT");

                    b.Property<string>("DataType")
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("LastModified")
                        .HasColumnType("TEXT");

                    b.Property<string>("Location")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<string>("RawDataId")
                        .HasColumnType("TEXT");

                    b.Property<long>("Size")
                        .HasColumnType("INTEGER");

                    // InternalId as the key makes it required, matching its non-nullable column in
                    // Initial; the other string properties stay optional.
                    b.HasKey("InternalId");

                    // These three indexes match the non-unique ones that Initial creates; none is
                    // marked unique here either.
                    b.HasIndex("Location");

                    b.HasIndex("Name");

                    b.HasIndex("RawDataId");

                    b.ToTable("AppSpecificDataEntries");
                });

            modelBuilder.Entity("BrabeNix.EntryService.AppSpecific.RawData", b =>
                {
                    b.Property<string>("UniqueId")
                        .HasColumnType("TEXT");

                    b.Property<string>("BlobId")
                        .HasColumnType("TEXT");

                    b.Property<string>("Hash")
                        .HasColumnType("TEXT");

                    b.Property<byte[]>("RawDataContent")
                        .HasColumnType("BLOB");

                    b.HasKey("UniqueId");

                    b.ToTable("RawDataEntries");
                });

            // The relationship is declared after both entities so that each name it refers to
            // already exists in the model; RawData and AppSpecificDataEntries name the navigation
            // on each side.
            modelBuilder.Entity("BrabeNix.EntryService.AppSpecific.AppSpecificData", b =>
                {
                    b.HasOne("BrabeNix.EntryService.AppSpecific.RawData", "RawData")
                        .WithMany("AppSpecificDataEntries")
                        .HasForeignKey("RawDataId");
                });
#pragma warning restore 612, 618
        }
    }
}
