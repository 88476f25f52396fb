/*
 * Adds a nullable ID_enc_bill column to the changes and repair tables and links each one to
 * enc_bill's ID_enc_bill with a foreign key. When the referenced bill row is deleted, the foreign
 * key sets the column to null. Up adds each column before its constraint, and Down drops each
 * constraint before its column.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddIdEncBillToChangesAndRepair : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing change rows need no bill value and the SetNull
            // rule has a valid value to write.
            migrationBuilder.AddColumn<Guid>(
                name: "ID_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "changes",
                type: "uniqueidentifier",
                nullable: true);

            // This step must follow AddColumn because the constraint refers to the new column.
            // Deleting a bill clears this link and keeps the change row.
            migrationBuilder.AddForeignKey(
                name: "FK_changes_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "changes",
                column: "ID_enc_bill",
                principalTable: "enc_bill",
                principalSchema: "Us3r_1nv3ntory",
                principalColumn: "ID_enc_bill",
                onDelete: ReferentialAction.SetNull);

            // Adds the same optional bill link to repair rows.
            migrationBuilder.AddColumn<Guid>(
                name: "ID_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "repair",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddForeignKey(
                name: "FK_repair_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "repair",
                column: "ID_enc_bill",
                principalTable: "enc_bill",
                principalSchema: "Us3r_1nv3ntory",
                principalColumn: "ID_enc_bill",
                onDelete: ReferentialAction.SetNull);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // SQL Server rejects dropping a column while a constraint still depends on it, so the
            // foreign key is removed first.
            migrationBuilder.DropForeignKey(
                name: "FK_changes_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "changes");

            migrationBuilder.DropColumn(
                name: "ID_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "changes");

            migrationBuilder.DropForeignKey(
                name: "FK_repair_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "repair");

            migrationBuilder.DropColumn(
                name: "ID_enc_bill",
                schema: "Us3r_1nv3ntory",
                table: "repair");
        }
    }
}
