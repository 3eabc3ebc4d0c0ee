/*
 * Creates and removes the EntityLinks table behind EntityLinksDbContext. Up builds the table with
 * nine columns and a primary key on ProjectPath, matching the shape recorded in the model
 * snapshot. Down drops the whole table, so reverting this migration discards every stored link.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using BrabeNix.EntityLinks.Peristence;
using System.Diagnostics.CodeAnalysis;

#nullable disable

namespace BrabeNix.Migrations
{
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "EntityLinks",
                columns: table => new
                {
                    ProjectPath = table.Column<string>(type: "TEXT", nullable: false),
                    IsExistingProjectEntry = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsExistingRemoteEntity = table.Column<bool>(type: "INTEGER", nullable: false),
                    TrackedBranchId = table.Column<string>(type: "TEXT", nullable: true),
                    TrackedVersionId = table.Column<string>(type: "TEXT", nullable: true),
                    EntityId = table.Column<string>(type: "TEXT", nullable: true),
                    CommonVersionInfo = table.Column<string>(type: "TEXT", nullable: true),
                    RemoteVersionInfo = table.Column<string>(type: "TEXT", nullable: true),
                    ProjectEntryObjectInfo = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The named key on ProjectPath makes inserting a second link for an existing
                    // path fail instead of adding a duplicate row.
                    table.PrimaryKey("PK_EntityLinks", x => x.ProjectPath);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "EntityLinks");
        }
    }
}
