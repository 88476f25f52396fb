/*
 * EF Core migration that adds a nullable text column, entity_name, to the web_audit_log table in
 * the Us3r_1nv3ntory schema, and removes it on rollback; Up and Down name the same schema, table
 * and column so each undoes the other.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20260622063401_AddEntityNameToWebAuditLog")]
    public partial class AddEntityNameToWebAuditLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing audit rows need no default value; maxLength matches the
            // nvarchar(300) type.
            migrationBuilder.AddColumn<string>(
                name: "entity_name",
                schema: "Us3r_1nv3ntory",
                table: "web_audit_log",
                type: "nvarchar(300)",
                maxLength: 300,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any entity names already stored.
            migrationBuilder.DropColumn(
                name: "entity_name",
                schema: "Us3r_1nv3ntory",
                table: "web_audit_log");
        }
    }
}
