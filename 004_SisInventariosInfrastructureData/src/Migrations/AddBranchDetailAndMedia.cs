/*
 * Schema migration that adds four optional text columns (hours, latitude, longitude and WhatsApp
 * number) to branch_office and creates branch_office_media, a table of images that each belong to
 * one branch. Up adds the columns, then the table with its key, foreign key and index. Down drops
 * the table first and then the four columns, returning branch_office to its previous shape. The
 * column types used here (nvarchar, datetime2, bit, uniqueidentifier) are SQL Server types.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddBranchDetailAndMedia : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // All four new columns are nullable, so existing branch rows get NULL and need no
            // default value.
            migrationBuilder.AddColumn<string>(
                name: "hours",
                schema: "Us3r_1nv3ntory",
                table: "branch_office",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: true);

            // Latitude and longitude are stored as text of up to 30 characters, not as numeric
            // types.
            migrationBuilder.AddColumn<string>(
                name: "latitude",
                schema: "Us3r_1nv3ntory",
                table: "branch_office",
                type: "nvarchar(30)",
                maxLength: 30,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "longitude",
                schema: "Us3r_1nv3ntory",
                table: "branch_office",
                type: "nvarchar(30)",
                maxLength: 30,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "whatsapp_number",
                schema: "Us3r_1nv3ntory",
                table: "branch_office",
                type: "nvarchar(30)",
                maxLength: 30,
                nullable: true);

            migrationBuilder.CreateTable(
                name: "branch_office_media",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_branch_office_media = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_branch_office = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    alt_text = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    is_main = table.Column<bool>(type: "bit", nullable: false),
                    media_path_base = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false),
                    sort_order = table.Column<int>(type: "int", nullable: false),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_branch_office_media", x => x.ID_branch_office_media);
                    // With cascade delete, removing a branch_office row also removes all of its
                    // media rows in the database.
                    table.ForeignKey(
                        name: "FK_branch_office_media_branch_office_ID_branch_office",
                        column: x => x.ID_branch_office,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "branch_office",
                        principalColumn: "ID_branch_office",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes the foreign key column so that listing or deleting the media of one branch
            // does not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_branch_office_media_ID_branch_office",
                schema: "Us3r_1nv3ntory",
                table: "branch_office_media",
                column: "ID_branch_office");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back removes the media table and every row in it; the image paths stored
            // there are lost.
            migrationBuilder.DropTable(
                name: "branch_office_media",
                schema: "Us3r_1nv3ntory");

            // Dropping these columns discards any hours, coordinates or WhatsApp numbers saved
            // after Up ran.
            migrationBuilder.DropColumn(
                name: "hours",
                schema: "Us3r_1nv3ntory",
                table: "branch_office");

            migrationBuilder.DropColumn(
                name: "latitude",
                schema: "Us3r_1nv3ntory",
                table: "branch_office");

            migrationBuilder.DropColumn(
                name: "longitude",
                schema: "Us3r_1nv3ntory",
                table: "branch_office");

            migrationBuilder.DropColumn(
                name: "whatsapp_number",
                schema: "Us3r_1nv3ntory",
                table: "branch_office");
        }
    }
}
