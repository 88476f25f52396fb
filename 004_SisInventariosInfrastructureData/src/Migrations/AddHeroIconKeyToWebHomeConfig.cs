/*
 * Entity Framework Core migration that adds an optional hero_icon_key text column to the
 * web_home_config table and removes it again on rollback, with Down mirroring Up.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20260622234724_AddHeroIconKeyToWebHomeConfig")]
    public partial class AddHeroIconKeyToWebHomeConfig : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default; maxLength 60 matches nvarchar(60).
            migrationBuilder.AddColumn<string>(
                name: "hero_icon_key",
                table: "web_home_config",
                type: "nvarchar(60)",
                maxLength: 60,
                schema: "Us3r_1nv3ntory",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Uses the same table and schema as Up, and discards any stored icon keys.
            migrationBuilder.DropColumn(
                name: "hero_icon_key",
                table: "web_home_config",
                schema: "Us3r_1nv3ntory");
        }
    }
}
