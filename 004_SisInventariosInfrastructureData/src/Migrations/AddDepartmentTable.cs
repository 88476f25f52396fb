/*
 * Adds a department lookup table to the Us3r_1nv3ntory schema, seeds it with fixed rows and links
 * branch_office to it through a new optional ID_department column; Down reverses all of this. Up
 * runs in dependency order: the column and table are created first, the seed rows need the table,
 * and the index and foreign key need both the column and the table. Down removes the foreign key
 * before dropping the table it points to, then removes the index and finally the column.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20260627054217_AddDepartmentTable")]
    public partial class AddDepartmentTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing branch_office rows are left with null instead of
            // needing a default department. This also gives the SetNull delete rule below a value
            // to fall back to.
            migrationBuilder.AddColumn<Guid>(
                name: "ID_department",
                schema: "Us3r_1nv3ntory",
                table: "branch_office",
                type: "uniqueidentifier",
                nullable: true);

            // Both code (at most 10 characters) and name (at most 80) are required. The key column
            // has no database default here, so every insert must supply its own ID_department.
            migrationBuilder.CreateTable(
                name: "department",
                schema: "Us3r_1nv3ntory",
                columns: table => new
                {
                    ID_department = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    code          = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    name          = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_department", x => x.ID_department);
                });

            // Seeds 22 rows with hard-coded Guid keys, so every database that applies this
            // migration gets the same department ids. No unique constraint is placed on code, so
            // distinct codes depend on this seed data alone.
            migrationBuilder.InsertData(
                schema: "Us3r_1nv3ntory",
                table: "department",
                columns: new[] { "ID_department", "code", "name" },
                values: new object[,]
                {
                    { new Guid("d0000000-0000-0000-0000-000000000001"), "GT-GU", "Guatemala" },
                    { new Guid("d0000000-0000-0000-0000-000000000002"), "GT-AV", "Alta Verapaz" },
                    { new Guid("d0000000-0000-0000-0000-000000000003"), "GT-BV", "Baja Verapaz" },
                    { new Guid("d0000000-0000-0000-0000-000000000004"), "GT-CM", "Chimaltenango" },
                    { new Guid("d0000000-0000-0000-0000-000000000005"), "GT-CQ", "Chiquimula" },
                    { new Guid("d0000000-0000-0000-0000-000000000006"), "GT-PR", "El Progreso" },
                    { new Guid("d0000000-0000-0000-0000-000000000007"), "GT-ES", "Escuintla" },
                    { new Guid("d0000000-0000-0000-0000-000000000008"), "GT-HU", "Huehuetenango" },
                    { new Guid("d0000000-0000-0000-0000-000000000009"), "GT-IZ", "Izabal" },
                    { new Guid("d0000000-0000-0000-0000-000000000010"), "GT-JA", "Jalapa" },
                    { new Guid("d0000000-0000-0000-0000-000000000011"), "GT-JU", "Jutiapa" },
                    { new Guid("d0000000-0000-0000-0000-000000000012"), "GT-PE", "Petén" },
                    { new Guid("d0000000-0000-0000-0000-000000000013"), "GT-QZ", "Quetzaltenango" },
                    { new Guid("d0000000-0000-0000-0000-000000000014"), "GT-QC", "Quiché" },
                    { new Guid("d0000000-0000-0000-0000-000000000015"), "GT-RE", "Retalhuleu" },
                    { new Guid("d0000000-0000-0000-0000-000000000016"), "GT-SA", "Sacatepéquez" },
                    { new Guid("d0000000-0000-0000-0000-000000000017"), "GT-SM", "San Marcos" },
                    { new Guid("d0000000-0000-0000-0000-000000000018"), "GT-SR", "Santa Rosa" },
                    { new Guid("d0000000-0000-0000-0000-000000000019"), "GT-SO", "Sololá" },
                    { new Guid("d0000000-0000-0000-0000-000000000020"), "GT-SU", "Suchitepéquez" },
                    { new Guid("d0000000-0000-0000-0000-000000000021"), "GT-TO", "Totonicapán" },
                    { new Guid("d0000000-0000-0000-0000-000000000022"), "GT-ZA", "Zacapa" },
                });

            // Indexes the new foreign-key column so that finding branch offices by department, and
            // the reference checks made when a department is deleted, need not scan all of
            // branch_office.
            migrationBuilder.CreateIndex(
                name: "IX_branch_office_ID_department",
                schema: "Us3r_1nv3ntory",
                table: "branch_office",
                column: "ID_department");

            // With SetNull, deleting a department clears ID_department on its branch offices
            // rather than blocking the delete or removing those offices.
            migrationBuilder.AddForeignKey(
                name: "FK_branch_office_department_ID_department",
                schema: "Us3r_1nv3ntory",
                table: "branch_office",
                column: "ID_department",
                principalSchema: "Us3r_1nv3ntory",
                principalTable: "department",
                principalColumn: "ID_department",
                onDelete: ReferentialAction.SetNull);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint has to go first, because department cannot be dropped while
            // branch_office still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_branch_office_department_ID_department",
                schema: "Us3r_1nv3ntory",
                table: "branch_office");

            migrationBuilder.DropTable(
                name: "department",
                schema: "Us3r_1nv3ntory");

            // The index is dropped before its column, since SQL Server refuses to drop a column
            // that an index still covers.
            migrationBuilder.DropIndex(
                name: "IX_branch_office_ID_department",
                schema: "Us3r_1nv3ntory",
                table: "branch_office");

            // Dropping the column discards every department assignment made to branch offices
            // since Up ran.
            migrationBuilder.DropColumn(
                name: "ID_department",
                schema: "Us3r_1nv3ntory",
                table: "branch_office");
        }
    }
}
