/*
 * Adds an optional cover image path column, up to 500 characters, to the web_category table in the
 * Us3r_1nv3ntory schema, and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddCoverToWebCategory : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing category rows stay valid with no value.
            migrationBuilder.AddColumn<string>(
                name: "cover_image_path",
                schema: "Us3r_1nv3ntory",
                table: "web_category",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes every path already stored in it.
            migrationBuilder.DropColumn(
                name: "cover_image_path",
                schema: "Us3r_1nv3ntory",
                table: "web_category");
        }
    }
}
