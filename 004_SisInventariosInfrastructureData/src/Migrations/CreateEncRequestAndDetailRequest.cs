/*
 * Adds the enc_request header table and its detail_request line table to the Us3r_1nv3ntory schema
 * with raw SQL Server statements, and removes them on rollback. Up creates the header first
 * because each detail row's foreign key points at it, and Down drops them in the reverse order.
 * Every statement checks OBJECT_ID first, so running either direction against a database already
 * in the target state does nothing instead of raising an error.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    public partial class CreateEncRequestAndDetailRequest : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Creates the header table only when no user table ('U') of that name exists, and
            // leaves any existing table as it is, whatever its columns. The foreign keys need
            // enc_bill, branch_office and user to exist already, or the CREATE fails. None of the
            // keys declares ON DELETE, so SQL Server refuses to delete a bill, branch or user
            // while a request row still references it.
            migrationBuilder.Sql(@"
IF OBJECT_ID(N'[Us3r_1nv3ntory].[enc_request]', N'U') IS NULL
BEGIN
    CREATE TABLE [Us3r_1nv3ntory].[enc_request] (
        [id_enc_request]           UNIQUEIDENTIFIER NOT NULL,
        [ID_branch_office_deposit] UNIQUEIDENTIFIER NULL,
        [ID_branch_office_send]    UNIQUEIDENTIFIER NULL,
        [ID_user_deposit]          UNIQUEIDENTIFIER NULL,
        [ID_user_send]             UNIQUEIDENTIFIER NULL,
        [ID_user_manager]          UNIQUEIDENTIFIER NULL,
        [ID_enc_bill]              UNIQUEIDENTIFIER NULL,
        [name]                     VARCHAR(300)     NULL,
        [address]                  NVARCHAR(MAX)    NULL,
        [phone]                    VARCHAR(50)      NULL,
        [observation_request]      NVARCHAR(MAX)    NULL,
        [gia]                      NVARCHAR(100)    NULL,
        [create_date]              DATETIME         NULL,
        [manager_date]             DATETIME         NULL,
        [send_date]                DATETIME         NULL,
        [total]                    DECIMAL(18,2)    NULL,
        [advance]                  DECIMAL(18,2)    NULL,
        [remaining]                DECIMAL(18,2)    NULL,
        [current_state]            NVARCHAR(50)     NULL,
        [state]                    BIT              NULL,
        [sale]                     BIT              NULL,
        [close_date]               DATETIME         NULL,
        [ID_user_close]            UNIQUEIDENTIFIER NULL,
        [invoice]                  NVARCHAR(300)    NULL,
        CONSTRAINT [enc_request_pk]                  PRIMARY KEY ([id_enc_request]),
        CONSTRAINT [enc_request_enc_bill_id_enc_bill_fk] FOREIGN KEY ([ID_enc_bill])              REFERENCES [Us3r_1nv3ntory].[enc_bill]([ID_enc_bill]),
        CONSTRAINT [fk_office_deposit]               FOREIGN KEY ([ID_branch_office_deposit])    REFERENCES [Us3r_1nv3ntory].[branch_office]([ID_branch_office]),
        CONSTRAINT [fk_office_send]                  FOREIGN KEY ([ID_branch_office_send])       REFERENCES [Us3r_1nv3ntory].[branch_office]([ID_branch_office]),
        CONSTRAINT [fk_user_deposit]                 FOREIGN KEY ([ID_user_deposit])             REFERENCES [Us3r_1nv3ntory].[user]([ID_user]),
        CONSTRAINT [fk_user_manager]                 FOREIGN KEY ([ID_user_manager])             REFERENCES [Us3r_1nv3ntory].[user]([ID_user]),
        CONSTRAINT [fk_user_send]                    FOREIGN KEY ([ID_user_send])                REFERENCES [Us3r_1nv3ntory].[user]([ID_user]),
        CONSTRAINT [enc_request_user_ID_user_fk]     FOREIGN KEY ([ID_user_close])               REFERENCES [Us3r_1nv3ntory].[user]([ID_user])
    );
END");

            // Must run after the enc_request block, because its first foreign key references that
            // table, and product_status_price must already exist for the second. Both key columns
            // allow NULL, so a line can be stored without a header or a price, since SQL Server
            // skips the key check for a NULL value.
            migrationBuilder.Sql(@"
IF OBJECT_ID(N'[Us3r_1nv3ntory].[detail_request]', N'U') IS NULL
BEGIN
    CREATE TABLE [Us3r_1nv3ntory].[detail_request] (
        [id_detail_request]       UNIQUEIDENTIFIER NOT NULL,
        [ID_enc_request]          UNIQUEIDENTIFIER NULL,
        [ID_product_status_price] UNIQUEIDENTIFIER NULL,
        [amount]                  INT              NULL,
        [price_unit]              DECIMAL(18,2)    NULL,
        [discount]                DECIMAL(18,2)    NULL,
        [sub_total]               DECIMAL(18,2)    NULL,
        CONSTRAINT [detail_requst_pk] PRIMARY KEY ([id_detail_request]),
        CONSTRAINT [detail_requst_enc_request_id_enc_request_fk]                   FOREIGN KEY ([ID_enc_request])          REFERENCES [Us3r_1nv3ntory].[enc_request]([id_enc_request]),
        CONSTRAINT [detail_requst_product_status_price_ID_product_status_price_fk] FOREIGN KEY ([ID_product_status_price]) REFERENCES [Us3r_1nv3ntory].[product_status_price]([ID_product_status_price])
    );
END");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops the detail table first, because SQL Server rejects dropping enc_request while
            // another table's foreign key references it. The existence check turns a rollback on a
            // database without this table into a no-op.
            migrationBuilder.Sql(@"
IF OBJECT_ID(N'[Us3r_1nv3ntory].[detail_request]', N'U') IS NOT NULL
    DROP TABLE [Us3r_1nv3ntory].[detail_request];");

            // Runs only after the detail table is gone, so no foreign key still references
            // enc_request.
            migrationBuilder.Sql(@"
IF OBJECT_ID(N'[Us3r_1nv3ntory].[enc_request]', N'U') IS NOT NULL
    DROP TABLE [Us3r_1nv3ntory].[enc_request];");
        }
    }
}
