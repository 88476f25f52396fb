/*
 * Adds the nullable offers_image_path and offers_image_mode columns to web_seo_settings and drops
 * them on rollback, with the attributes tying the step to AppDbContext.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20260714051258_AddOffersImageToWebSeo")]
    public partial class AddOffersImageToWebSeo : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable means existing rows need no default value, and the type and maxLength both
            // set the length.
            migrationBuilder.AddColumn<string>(
                name: "offers_image_mode",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(20)",
                maxLength: 20,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "offers_image_path",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns deletes any stored offers-image paths, so rolling back loses
            // that data.
            migrationBuilder.DropColumn(
                name: "offers_image_mode",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");

            migrationBuilder.DropColumn(
                name: "offers_image_path",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");
        }
    }
}
