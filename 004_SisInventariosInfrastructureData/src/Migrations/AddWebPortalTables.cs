using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddWebPortalTables : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "web_product_related",
                columns: table => new
                {
                    ID_web_product = table.Column<int>(type: "int", nullable: false),
                    ID_related_web_product = table.Column<int>(type: "int", nullable: false),
                    SortOrder = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_product_related", x => new { x.ID_web_product, x.ID_related_web_product });
                    table.ForeignKey(
                        name: "FK_web_product_related_web_product_ID_related_web_product",
                        column: x => x.ID_related_web_product,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_product",
                        principalColumn: "ID_web_product",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_web_product_related_web_product_ID_web_product",
                        column: x => x.ID_web_product,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "web_product",
                        principalColumn: "ID_web_product",
                        onDelete: ReferentialAction.NoAction);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
