/*
 * An Entity Framework Core migration that adds an optional site_url text column, capped at 300
 * characters, to the web_seo_settings table and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20260622192641_AddSiteUrlToWebSeoSettings")]
    public partial class AddSiteUrlToWebSeoSettings : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default value and hold null until a URL is
            // stored.
            migrationBuilder.AddColumn<string>(
                name: "site_url",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(300)",
                maxLength: 300,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any URLs stored in it, so a rollback loses that data.
            migrationBuilder.DropColumn(
                name: "site_url",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");
        }
    }
}
