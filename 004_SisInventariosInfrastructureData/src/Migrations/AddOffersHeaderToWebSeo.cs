/*
 * Schema migration that adds five nullable text columns for an offers header (color, eyebrow text,
 * icon key, subtitle and title) to web_seo_settings. Down drops the same five columns, discarding
 * whatever values were saved in them.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddOffersHeaderToWebSeo : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable like the other four, so existing settings rows get NULL and the migration
            // needs no default. The 9-character limit fits a '#' followed by up to eight hex
            // digits.
            migrationBuilder.AddColumn<string>(
                name: "offers_color_hex",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(9)",
                maxLength: 9,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "offers_eyebrow",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(120)",
                maxLength: 120,
                nullable: true);

            // The icon key is stored as free text of up to 60 characters; nothing in this schema
            // limits which keys are allowed.
            migrationBuilder.AddColumn<string>(
                name: "offers_icon_key",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(60)",
                maxLength: 60,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "offers_subtitle",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: true);

            // The title allows only 60 characters, fewer than the 120 of the eyebrow and the 200
            // of the subtitle, so longer titles cannot be stored in this column.
            migrationBuilder.AddColumn<string>(
                name: "offers_title",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings",
                type: "nvarchar(60)",
                maxLength: 60,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes the columns in the same order Up added them; none depends on another,
            // so the order carries no meaning.
            migrationBuilder.DropColumn(
                name: "offers_color_hex",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");

            migrationBuilder.DropColumn(
                name: "offers_eyebrow",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");

            migrationBuilder.DropColumn(
                name: "offers_icon_key",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");

            migrationBuilder.DropColumn(
                name: "offers_subtitle",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");

            migrationBuilder.DropColumn(
                name: "offers_title",
                schema: "Us3r_1nv3ntory",
                table: "web_seo_settings");
        }
    }
}
