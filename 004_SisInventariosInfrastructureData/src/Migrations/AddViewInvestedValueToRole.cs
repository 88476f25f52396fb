/*
 * Adds a nullable view_invested_value flag to the role table and, on rollback, drops it again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddViewInvestedValueToRole : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable bit with no default, so existing roles hold NULL rather than false until a
            // value is saved.
            migrationBuilder.AddColumn<bool>(
                name: "view_invested_value",
                schema: "Us3r_1nv3ntory",
                table: "role",
                type: "bit",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "view_invested_value",
                schema: "Us3r_1nv3ntory",
                table: "role");
        }
    }
}
