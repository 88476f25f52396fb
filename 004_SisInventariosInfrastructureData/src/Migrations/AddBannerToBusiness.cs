/*
 * Adds a nullable binary BannerData column to the business table and drops it again on rollback,
 * as an Entity Framework Core migration bound to AppDbContext.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using SisInventarios.Infrastructure.Data;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20260729202724_AddBannerToBusiness")]
    public partial class AddBannerToBusiness : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable so existing business rows need no value when the column appears;
            // varbinary(max) lets the byte array exceed the 8000-byte limit of sized varbinary.
            migrationBuilder.AddColumn<byte[]>(
                name: "BannerData",
                schema: "Us3r_1nv3ntory",
                table: "business",
                type: "varbinary(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Undoes Up by dropping the same column from the same schema and table, discarding any
            // stored bytes.
            migrationBuilder.DropColumn(
                name: "BannerData",
                schema: "Us3r_1nv3ntory",
                table: "business");
        }
    }
}
