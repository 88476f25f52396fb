/*
 * Adds a nullable OffersImageUrl column to the Empresas table and drops it on rollback, with the
 * attributes tying the step to AppDbContext.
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
            // set 500.
            migrationBuilder.AddColumn<string>(
                name: "OffersImageUrl",
                table: "Empresas",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes any stored offers-image links, so rolling back loses
            // that data.
            migrationBuilder.DropColumn(
                name: "OffersImageUrl",
                table: "Empresas");
        }
    }
}
