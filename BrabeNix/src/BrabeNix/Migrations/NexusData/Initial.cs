/*
 * EF Core migration that builds the dataset store in two tables. RawDataEntries holds content
 * bytes or a blob id with a hash, keyed by UniqueId, and AppSpecificDataEntries holds dataset rows
 * keyed by InternalId that point at a raw data row through RawDataId. Up creates the referenced
 * table first and Down drops the tables in reverse order, both because of that foreign key.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BrabeNix.Migrations.NexusData
{
    /// <summary>
    /// Creates the application-specific dataset tables of NexusDataDbContext: the raw data rows and
    /// the dataset rows that may share one of them through RawDataId.
    /// </summary>
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Created first so the foreign key in AppSpecificDataEntries has a principal table to
            // reference.
            migrationBuilder.CreateTable(
                name: "RawDataEntries",
                columns: table => new
                {
                    UniqueId = table.Column<string>(type: "TEXT", nullable: false),
                    RawDataContent = table.Column<byte[]>(type: "BLOB", nullable: true),
                    BlobId = table.Column<string>(type: "TEXT", nullable: true),
                    Hash = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // UniqueId is the only required column; RawDataContent, BlobId and Hash are
                    // all nullable, so a row may hold its bytes inline, a blob id, both or
                    // neither.
                    table.PrimaryKey("PK_RawDataEntries", x => x.UniqueId);
                });

            // LastModified is stored as TEXT and Size as INTEGER; only InternalId, LastModified,
            // ClientId and Size are required, every other column accepts null.
            migrationBuilder.CreateTable(
                name: "AppSpecificDataEntries",
                columns: table => new
                {
                    InternalId = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    LastModified = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ClientId = table.Column<int>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    RawDataId = table.Column<string>(type: "TEXT", nullable: true),
                    DataType = table.Column<string>(type: "TEXT", nullable: true),
                    DataContent = table.Column<string>(type: "TEXT", nullable: true),
                    Location = table.Column<string>(type: "TEXT", nullable: true),
                    Size = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The raw data row is optional; deleting one that a dataset still uses fails.
                    table.PrimaryKey("PK_AppSpecificDataEntries", x => x.InternalId);
                    table.ForeignKey(
                        name: "FK_AppSpecificDataEntries_RawDataEntries_RawDataId",
                        column: x => x.RawDataId,
                        principalTable: "RawDataEntries",
                        principalColumn: "UniqueId",
                        onDelete: ReferentialAction.Restrict);
                });

            // None of the three indexes is unique, so several datasets may share a name, a
            // location or one raw data row.
            migrationBuilder.CreateIndex(
                name: "IX_AppSpecificDataEntries_Location",
                table: "AppSpecificDataEntries",
                column: "Location");

            migrationBuilder.CreateIndex(
                name: "IX_AppSpecificDataEntries_Name",
                table: "AppSpecificDataEntries",
                column: "Name");

            migrationBuilder.CreateIndex(
                name: "IX_AppSpecificDataEntries_RawDataId",
                table: "AppSpecificDataEntries",
                column: "RawDataId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The dataset table goes first because its foreign key references RawDataEntries;
            // dropping RawDataEntries while that constraint exists would fail.
            migrationBuilder.DropTable(
                name: "AppSpecificDataEntries");

            migrationBuilder.DropTable(
                name: "RawDataEntries");
        }
    }
}
