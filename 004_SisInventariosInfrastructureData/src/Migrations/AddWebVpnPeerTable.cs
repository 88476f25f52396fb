using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using SisInventarios.Infrastructure.Data;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20260623071609_AddWebVpnPeerTable")]
    public partial class AddWebVpnPeerTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "web_vpn_peer",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_web_vpn_peer = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ID_bussines = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    assigned_to = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    create_date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    created_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ip_address = table.Column<string>(type: "nvarchar(45)", maxLength: 45, nullable: false),
                    is_active = table.Column<bool>(type: "bit", nullable: false),
                    name = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    public_key = table.Column<string>(type: "nvarchar(64)", maxLength: 64, nullable: false),
                    reason = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    update_date = table.Column<DateTime>(type: "datetime2", nullable: true),
                    updated_by = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_web_vpn_peer", x => x.ID_web_vpn_peer);
                    table.ForeignKey(
                        name: "FK_web_vpn_peer_business_ID_bussines",
                        column: x => x.ID_bussines,
                        principalSchema: "Us3r_1nv3ntory",
                        principalTable: "business",
                        principalColumn: "ID_bussines");
                });

            migrationBuilder.CreateIndex(
                name: "IX_web_vpn_peer_ID_bussines",
                schema: "Us3r_1nv3ntory",
                table: "web_vpn_peer",
                column: "ID_bussines");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "web_vpn_peer",
                schema: "Us3r_1nv3ntory");
        }
    }
}
