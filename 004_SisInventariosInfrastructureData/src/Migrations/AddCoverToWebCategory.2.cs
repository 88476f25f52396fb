using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <summary>
    /// Agrega la columna opcional <c>cover_image_path</c> a <c>web_category</c>:
    /// la ruta de la imagen de portada de una categoría web.
    /// </summary>
    public partial class AddCoverToWebCategory : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "cover_image_path",
                schema: "Us3r_1nv3ntory",
                table: "web_category",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "cover_image_path",
                schema: "Us3r_1nv3ntory",
                table: "web_category");
        }
    }
}
