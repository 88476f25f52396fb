using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using SisInventarios.Infrastructure.Data;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    public partial class AddEntityNameToWebAuditLog : Migration
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("Us3r_1nv3ntory")
                .HasAnnotation("ProductVersion", "10.0.5")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("SisInventarios.Domain.Entities.User", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_user");

                b.Property<string>("Address")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("address");

                b.Property<Guid?>("BusinessId")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_bussines");

                b.Property<string>("Email")
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("email");

                b.Property<string>("FirstName")
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("first_name");

                b.Property<string>("LastName")
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("last_name");

                b.Property<string>("Password")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)")
                    .HasColumnName("password");

                b.Property<string>("Phone")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)")
                    .HasColumnName("phone");

                b.Property<Guid?>("RoleId")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_role");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<bool?>("Sysadmin")
                    .HasColumnType("bit")
                    .HasColumnName("sysadmin");

                b.Property<string>("UserName")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)")
                    .HasColumnName("username");

                b.HasKey("Id");

                b.ToTable("user", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOffice", b =>
            {
                b.Property<Guid>("IdBranchOffice")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<string>("Address")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("address");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<string>("Phone")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("phone");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdBranchOffice");

                b.HasIndex("IdBussines");

                b.ToTable("branch_office", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOfficeInventory", b =>
            {
                b.Property<Guid>("IdBranchOfficeInventory")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office_inventory");

                b.Property<int?>("Amount")
                    .HasColumnType("int")
                    .HasColumnName("amount");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<Guid>("IdProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product");

                b.Property<Guid>("IdProductStatusPrice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdBranchOfficeInventory");

                b.HasIndex("IdBranchOffice");

                b.HasIndex("IdProduct");

                b.HasIndex("IdProductStatusPrice");

                b.ToTable("branch_office_inventory", "Us3r_1nv3ntory", t =>
                {
                    t.HasTrigger("trg_branch_office_inventory");
                });

                b.HasAnnotation("SqlServer:UseSqlOutputClause", false);
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOfficeInventoryLog", b =>
            {
                b.Property<Guid>("IdLog")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_log");

                b.Property<int?>("AmountNew")
                    .HasColumnType("int")
                    .HasColumnName("amount_new");

                b.Property<int?>("AmountOld")
                    .HasColumnType("int")
                    .HasColumnName("amount_old");

                b.Property<DateTime?>("EventDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("event_date");

                b.Property<string>("EventType")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("event_type");

                b.Property<Guid?>("IdBranchOfficeInventory")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office_inventory");

                b.Property<Guid?>("IdBranchOfficeNew")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office_new");

                b.Property<Guid?>("IdBranchOfficeOld")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office_old");

                b.Property<Guid?>("IdProductNew")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_new");

                b.Property<Guid?>("IdProductOld")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_old");

                b.Property<Guid?>("IdProductStatusPriceNew")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price_new");

                b.Property<Guid?>("IdProductStatusPriceOld")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price_old");

                b.Property<string>("UserName")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("user_name");

                b.HasKey("IdLog");

                b.ToTable("branch_office_inventory_log", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOfficeUser", b =>
            {
                b.Property<Guid>("IdBranchOfficeUser")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office_user");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<Guid>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdBranchOfficeUser");

                b.HasIndex("IdBranchOffice");

                b.ToTable("branch_office_user", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Business", b =>
            {
                b.Property<Guid>("IdBussines")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<string>("Address")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("address");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("CreatedBy")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("created_by");

                b.Property<byte[]>("LogoData")
                    .HasColumnType("varbinary(max)");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdBussines");

                b.ToTable("business", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Category", b =>
            {
                b.Property<Guid>("IdCategory")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("Description")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("description");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdCategory");

                b.HasIndex("IdBussines");

                b.ToTable("category", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.CategoryPermission", b =>
            {
                b.Property<Guid>("IdCategoryPermission")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category_permission");

                b.Property<string>("ButtonName")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("button_name");

                b.Property<string>("Description")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("description");

                b.Property<Guid>("IdTypePermission")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_type_permission");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.HasKey("IdCategoryPermission");

                b.HasIndex("IdTypePermission");

                b.ToTable("category_permission", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.CategoryPermissionRole", b =>
            {
                b.Property<Guid>("IdCategoryPermissionRole")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category_permission_role");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdCategoryPermission")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category_permission");

                b.Property<Guid>("IdRole")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_role");

                b.HasKey("IdCategoryPermissionRole");

                b.HasIndex("IdCategoryPermission");

                b.HasIndex("IdRole");

                b.ToTable("category_permission_role", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Change", b =>
            {
                b.Property<Guid>("IdChanges")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_changes");

                b.Property<decimal?>("Amount")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("amount");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<Guid?>("IdEncBill")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_enc_bill");

                b.Property<Guid>("IdProductStatusPriceLast")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price_last");

                b.Property<Guid>("IdProductStatusPriceNew")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price_new");

                b.Property<Guid>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.HasKey("IdChanges");

                b.HasIndex("IdBranchOffice");

                b.HasIndex("IdEncBill");

                b.HasIndex("IdProductStatusPriceLast");

                b.HasIndex("IdProductStatusPriceNew");

                b.ToTable("changes", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Combo", b =>
            {
                b.Property<Guid>("IdCombo")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_combo");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<Guid>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.Property<decimal?>("MinimunPrice")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("minimun_price");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<decimal?>("Price")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("price");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.Property<DateTime?>("ValidDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("valid_date");

                b.HasKey("IdCombo");

                b.HasIndex("IdBussines");

                b.ToTable("combo", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ComboCategory", b =>
            {
                b.Property<Guid>("IdComboCategory")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_combo_category");

                b.Property<int?>("Amount")
                    .HasColumnType("int")
                    .HasColumnName("amount");

                b.Property<Guid>("IdCategory")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category");

                b.Property<Guid>("IdCombo")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_combo");

                b.HasKey("IdComboCategory");

                b.HasIndex("IdCategory");

                b.HasIndex("IdCombo");

                b.ToTable("combo_category", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ComboProduct", b =>
            {
                b.Property<Guid>("IdComboProduct")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_combo_product");

                b.Property<int?>("Amount")
                    .HasColumnType("int")
                    .HasColumnName("amount");

                b.Property<Guid>("IdCombo")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_combo");

                b.Property<Guid>("IdProductStatusPrice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.HasKey("IdComboProduct");

                b.HasIndex("IdCombo");

                b.HasIndex("IdProductStatusPrice");

                b.ToTable("combo_product", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.DetailBill", b =>
            {
                b.Property<Guid>("IdDetalBill")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_detal_bill");

                b.Property<int?>("Amount")
                    .HasColumnType("int")
                    .HasColumnName("amount");

                b.Property<decimal?>("Discount")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("discount");

                b.Property<Guid?>("IdCombo")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_combo");

                b.Property<Guid>("IdEncBill")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_enc_bill");

                b.Property<Guid>("IdProductStatusPrice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.Property<decimal?>("PriceUnit")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("price_unit");

                b.Property<decimal?>("SubTotal")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("sub_total");

                b.HasKey("IdDetalBill");

                b.HasIndex("IdEncBill");

                b.HasIndex("IdProductStatusPrice");

                b.ToTable("detail_bill", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.DetailPaymentBill", b =>
            {
                b.Property<Guid>("IdDetailPaymentBill")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_detail_payment_bill");

                b.Property<int?>("AmountQuota")
                    .HasColumnType("int")
                    .HasColumnName("amount_quota");

                b.Property<Guid>("IdEncPaymentBill")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_enc_payment_bill");

                b.Property<Guid>("IdTypePayment")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_type_payment");

                b.Property<decimal?>("Money")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("money");

                b.Property<decimal?>("Percentage")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("percentage");

                b.HasKey("IdDetailPaymentBill");

                b.HasIndex("IdEncPaymentBill");

                b.HasIndex("IdTypePayment");

                b.ToTable("detail_payment_bill", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.DetailRequest", b =>
            {
                b.Property<Guid>("IdDetailRequest")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_detail_request");

                b.Property<int?>("Amount")
                    .HasColumnType("int")
                    .HasColumnName("amount");

                b.Property<decimal?>("Discount")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("discount");

                b.Property<Guid?>("IdEncRequest")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_enc_request");

                b.Property<Guid?>("IdProductStatusPrice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.Property<decimal?>("PriceUnit")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("price_unit");

                b.Property<decimal?>("SubTotal")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("sub_total");

                b.HasKey("IdDetailRequest");

                b.HasIndex("IdEncRequest");

                b.HasIndex("IdProductStatusPrice");

                b.ToTable("detail_request", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncBill", b =>
            {
                b.Property<Guid>("IdEncBill")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_enc_bill");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("Gia")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("gia");

                b.Property<Guid>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<Guid>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<string>("NoBill")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("no_bill");

                b.Property<string>("Observatiion")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("observatiion");

                b.Property<string>("Phone")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("phone");

                b.Property<decimal?>("Total")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("total");

                b.HasKey("IdEncBill");

                b.HasIndex("IdBranchOffice");

                b.ToTable("enc_bill", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncPaymentBill", b =>
            {
                b.Property<Guid>("IdEncPaymentBill")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_enc_payment_bill");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<Guid>("IdEncBill")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_enc_bill");

                b.Property<Guid>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.Property<decimal?>("Total")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("total");

                b.HasKey("IdEncPaymentBill");

                b.HasIndex("IdBranchOffice");

                b.HasIndex("IdEncBill");

                b.ToTable("enc_payment_bill", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncRequest", b =>
            {
                b.Property<Guid>("IdEncRequest")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_enc_request");

                b.Property<string>("Address")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("address");

                b.Property<decimal?>("Advance")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("advance");

                b.Property<DateTime?>("CloseDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("close_date");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("CurrentState")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("current_state");

                b.Property<string>("Gia")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("gia");

                b.Property<Guid?>("IdBranchOfficeDeposit")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office_deposit");

                b.Property<Guid?>("IdBranchOfficeSend")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office_send");

                b.Property<Guid?>("IdEncBill")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_enc_bill");

                b.Property<Guid?>("IdUserClose")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user_close");

                b.Property<Guid?>("IdUserDeposit")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user_deposit");

                b.Property<Guid?>("IdUserManager")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user_manager");

                b.Property<Guid?>("IdUserSend")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user_send");

                b.Property<string>("Invoice")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("invoice");

                b.Property<DateTime?>("ManagerDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("manager_date");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<string>("ObservationRequest")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("observation_request");

                b.Property<string>("Phone")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("phone");

                b.Property<decimal?>("Remaining")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("remaining");

                b.Property<bool?>("Sale")
                    .HasColumnType("bit")
                    .HasColumnName("sale");

                b.Property<DateTime?>("SendDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("send_date");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<decimal?>("Total")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("total");

                b.HasKey("IdEncRequest");

                b.HasIndex("IdBranchOfficeDeposit");

                b.HasIndex("IdBranchOfficeSend");

                b.HasIndex("IdEncBill");

                b.ToTable("enc_request", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.HisotrySmallBox", b =>
            {
                b.Property<Guid>("IdHistorySmallBox")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_history_small_box");

                b.Property<decimal?>("Amount")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("amount");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("Detail")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("detail");

                b.Property<Guid>("IdSmallBox")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_small_box");

                b.Property<Guid>("IdTypeSmallBox")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_type_small_box");

                b.Property<Guid>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdHistorySmallBox");

                b.HasIndex("IdSmallBox");

                b.HasIndex("IdTypeSmallBox");

                b.ToTable("hisotry_small_box", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.MovementInventory", b =>
            {
                b.Property<Guid>("IdMovementInventory")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_movement_inventory");

                b.Property<int?>("After")
                    .HasColumnType("int")
                    .HasColumnName("after");

                b.Property<int?>("Amount")
                    .HasColumnType("int")
                    .HasColumnName("amount");

                b.Property<int?>("Before")
                    .HasColumnType("int")
                    .HasColumnName("before");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<Guid>("IdProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product");

                b.Property<Guid>("IdProductStatusPrice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.Property<Guid>("IdTypeMovementInventory")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_type_movement_inventory");

                b.Property<Guid>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.HasKey("IdMovementInventory");

                b.HasIndex("IdBranchOffice");

                b.HasIndex("IdProduct");

                b.HasIndex("IdProductStatusPrice");

                b.HasIndex("IdTypeMovementInventory");

                b.ToTable("movement_inventory", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.PaymentQuotum", b =>
            {
                b.Property<Guid>("IdPaymentQuota")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_payment_quota");

                b.Property<int?>("Amount")
                    .HasColumnType("int")
                    .HasColumnName("amount");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdTypePayment")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_type_payment");

                b.Property<int?>("Interest")
                    .HasColumnType("int")
                    .HasColumnName("interest");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdPaymentQuota");

                b.HasIndex("IdTypePayment");

                b.ToTable("payment_quota", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.PermisionRole", b =>
            {
                b.Property<Guid>("IdPermissionRole")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_permission_role");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdPermission")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_permission");

                b.Property<Guid>("IdRole")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_role");

                b.HasKey("IdPermissionRole");

                b.HasIndex("IdPermission");

                b.HasIndex("IdRole");

                b.ToTable("permision_role", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Permission", b =>
            {
                b.Property<Guid>("IdPermission")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_permission");

                b.Property<string>("ActionDetail")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("action_detail");

                b.Property<string>("ButtonName")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("button_name");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdCategoryPermission")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category_permission");

                b.Property<string>("NameDetail")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name_detail");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdPermission");

                b.HasIndex("IdCategoryPermission");

                b.ToTable("permission", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Product", b =>
            {
                b.Property<Guid>("IdProduct")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product");

                b.Property<string>("Code")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("code");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("Description")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("description");

                b.Property<Guid>("IdCategory")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdProduct");

                b.HasIndex("IdCategory");

                b.ToTable("product", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ProductStatus", b =>
            {
                b.Property<Guid>("IdProductStatus")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdProductStatus");

                b.HasIndex("IdBussines");

                b.ToTable("product_status", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", b =>
            {
                b.Property<Guid>("IdProductStatusPrice")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product");

                b.Property<Guid>("IdProductStatus")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status");

                b.Property<decimal?>("MinimunPrice")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("minimun_price");

                b.Property<decimal?>("Price")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("price");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdProductStatusPrice");

                b.HasIndex("IdProduct");

                b.HasIndex("IdProductStatus");

                b.ToTable("product_status_price", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Repair", b =>
            {
                b.Property<Guid>("IdRepair")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_repair");

                b.Property<decimal?>("Amount")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("amount");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("Detail")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("detail");

                b.Property<Guid?>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<Guid?>("IdEncBill")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_enc_bill");

                b.Property<Guid?>("IdProductStatusPrice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.Property<Guid?>("IdUser")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.HasKey("IdRepair");

                b.HasIndex("IdBranchOffice");

                b.HasIndex("IdEncBill");

                b.HasIndex("IdProductStatusPrice");

                b.ToTable("repair", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Role", b =>
            {
                b.Property<Guid>("IdRole")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_role");

                b.Property<bool?>("DeleteSales")
                    .HasColumnType("bit")
                    .HasColumnName("delete_sales");

                b.Property<string>("Description")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("description");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<bool?>("ViewInventoryBranch")
                    .HasColumnType("bit")
                    .HasColumnName("view_inventory_branch");

                b.Property<bool?>("ViewSalesBranch")
                    .HasColumnType("bit")
                    .HasColumnName("view_sales_branch");

                b.HasKey("IdRole");

                b.HasIndex("IdBussines");

                b.ToTable("role", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.SmallBox", b =>
            {
                b.Property<Guid>("IdSmallBox")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_small_box");

                b.Property<decimal?>("Amont")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("amont");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBranchOffice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_branch_office");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdSmallBox");

                b.HasIndex("IdBranchOffice");

                b.ToTable("small_box", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypeMovementInventory", b =>
            {
                b.Property<Guid>("IdTypeMovementInventory")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_type_movement_inventory");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.HasKey("IdTypeMovementInventory");

                b.ToTable("type_movement_inventory", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypePayment", b =>
            {
                b.Property<Guid>("IdTypePayment")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_type_payment");

                b.Property<DateTime?>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("Description")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("description");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<bool?>("IsEfectivo")
                    .HasColumnType("bit")
                    .HasColumnName("is_efectivo");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("Quotas")
                    .HasColumnType("bit")
                    .HasColumnName("quotas");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdTypePayment");

                b.HasIndex("IdBussines");

                b.ToTable("type_payment", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypePermission", b =>
            {
                b.Property<Guid>("IdTypePermission")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_type_permission");

                b.Property<string>("Descrption")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("descrption");

                b.Property<string>("Name")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("name");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.HasKey("IdTypePermission");

                b.ToTable("type_permission", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypeSmallBox", b =>
            {
                b.Property<Guid>("IdTypeSmallBox")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("id_type_small_box");

                b.Property<string>("Description")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("description");

                b.Property<bool?>("State")
                    .HasColumnType("bit")
                    .HasColumnName("state");

                b.Property<string>("Type")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("type");

                b.HasKey("IdTypeSmallBox");

                b.ToTable("type_small_box", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebAuditLog", b =>
            {
                b.Property<Guid>("IdWebAuditLog")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_audit_log");

                b.Property<int>("Action")
                    .HasColumnType("int")
                    .HasColumnName("action");

                b.Property<string>("ChangesJson")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("changes_json");

                b.Property<Guid>("EntityId")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("entity_id");

                b.Property<string>("EntityName")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("entity_name");

                b.Property<string>("EntityType")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("nvarchar(60)")
                    .HasColumnName("entity_type");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<DateTime>("Timestamp")
                    .HasColumnType("datetime2")
                    .HasColumnName("timestamp");

                b.Property<Guid>("UserId")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_user");

                b.HasKey("IdWebAuditLog");

                b.HasIndex("IdBussines");

                b.ToTable("web_audit_log", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebBadge", b =>
            {
                b.Property<Guid>("IdWebBadge")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_badge");

                b.Property<string>("ColorHex")
                    .HasMaxLength(9)
                    .HasColumnType("nvarchar(9)")
                    .HasColumnName("color_hex");

                b.Property<DateTime>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid?>("CreatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("created_by");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<bool>("IsActive")
                    .HasColumnType("bit")
                    .HasColumnName("is_active");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(60)
                    .HasColumnType("nvarchar(60)")
                    .HasColumnName("name");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.Property<string>("TextColorHex")
                    .HasMaxLength(9)
                    .HasColumnType("nvarchar(9)")
                    .HasColumnName("text_color_hex");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.Property<Guid?>("UpdatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("updated_by");

                b.HasKey("IdWebBadge");

                b.HasIndex("IdBussines");

                b.ToTable("web_badge", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebBrand", b =>
            {
                b.Property<Guid>("IdWebBrand")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_brand");

                b.Property<DateTime>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<bool>("IsActive")
                    .HasColumnType("bit")
                    .HasColumnName("is_active");

                b.Property<string>("LinkUrl")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("link_url");

                b.Property<string>("LogoPath")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("logo_path");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("name");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdWebBrand");

                b.HasIndex("IdBussines");

                b.ToTable("web_brand", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebCategory", b =>
            {
                b.Property<Guid>("IdWebCategory")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_category");

                b.Property<string>("ColorHex")
                    .HasMaxLength(9)
                    .HasColumnType("nvarchar(9)")
                    .HasColumnName("color_hex");

                b.Property<DateTime>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid?>("CreatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("created_by");

                b.Property<string>("HeroImageAlt")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("hero_image_alt");

                b.Property<string>("HeroImagePath")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("hero_image_path");

                b.Property<string>("IconKey")
                    .HasMaxLength(60)
                    .HasColumnType("nvarchar(60)")
                    .HasColumnName("icon_key");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<Guid>("IdCategory")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_category");

                b.Property<bool>("IsActive")
                    .HasColumnType("bit")
                    .HasColumnName("is_active");

                b.Property<bool>("IsPublished")
                    .HasColumnType("bit")
                    .HasColumnName("is_published");

                b.Property<string>("LongDescription")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("long_description");

                b.Property<string>("MetaDescription")
                    .HasMaxLength(170)
                    .HasColumnType("nvarchar(170)")
                    .HasColumnName("meta_description");

                b.Property<string>("MetaTitle")
                    .HasMaxLength(70)
                    .HasColumnType("nvarchar(70)")
                    .HasColumnName("meta_title");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("name");

                b.Property<string>("ShortDescription")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("short_description");

                b.Property<string>("Slogan")
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("slogan");

                b.Property<string>("Slug")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("slug");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.Property<Guid?>("UpdatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("updated_by");

                b.HasKey("IdWebCategory");

                b.HasIndex("IdCategory");

                b.HasIndex("IdBussines", "Slug")
                    .IsUnique();

                b.ToTable("web_category", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebFourOhFourLog", b =>
            {
                b.Property<Guid>("IdWebFourOhFourLog")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_404_log");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<string>("Path")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("path");

                b.Property<string>("Referer")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("referer");

                b.Property<DateTime>("Timestamp")
                    .HasColumnType("datetime2")
                    .HasColumnName("timestamp");

                b.Property<string>("UserAgent")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("user_agent");

                b.HasKey("IdWebFourOhFourLog");

                b.HasIndex("IdBussines");

                b.ToTable("web_404_log", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebHomeConfig", b =>
            {
                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<bool>("BrandsEnabled")
                    .HasColumnType("bit")
                    .HasColumnName("brands_enabled");

                b.Property<string>("BrandsTitle")
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("brands_title");

                b.Property<string>("DealBannerDescription")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("deal_banner_description");

                b.Property<string>("DealBannerEyebrow")
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("deal_banner_eyebrow");

                b.Property<Guid?>("DealBannerWebProductId")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("deal_banner_web_product_id");

                b.Property<string>("HeroBackgroundImagePath")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("hero_background_image_path");

                b.Property<string>("HeroCtaLabel")
                    .HasMaxLength(60)
                    .HasColumnType("nvarchar(60)")
                    .HasColumnName("hero_cta_label");

                b.Property<string>("HeroCtaUrl")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("hero_cta_url");

                b.Property<string>("HeroDescription")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("hero_description");

                b.Property<string>("HeroEyebrow")
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("hero_eyebrow");

                b.Property<string>("HeroTitle")
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("hero_title");

                b.Property<string>("StatBoxes")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("stat_boxes");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.Property<Guid?>("UpdatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("updated_by");

                b.HasKey("IdBussines");

                b.HasIndex("DealBannerWebProductId");

                b.ToTable("web_home_config", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebPage", b =>
            {
                b.Property<Guid>("IdWebPage")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_page");

                b.Property<DateTime>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid?>("CreatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("created_by");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<bool>("IsPublished")
                    .HasColumnType("bit")
                    .HasColumnName("is_published");

                b.Property<string>("LongDescription")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("long_description");

                b.Property<string>("MetaDescription")
                    .HasMaxLength(170)
                    .HasColumnType("nvarchar(170)")
                    .HasColumnName("meta_description");

                b.Property<string>("MetaTitle")
                    .HasMaxLength(70)
                    .HasColumnType("nvarchar(70)")
                    .HasColumnName("meta_title");

                b.Property<int>("PageType")
                    .HasColumnType("int")
                    .HasColumnName("page_type");

                b.Property<bool>("ShowInFooter")
                    .HasColumnType("bit")
                    .HasColumnName("show_in_footer");

                b.Property<string>("Slug")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("slug");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.Property<string>("Title")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)")
                    .HasColumnName("title");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.Property<Guid?>("UpdatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("updated_by");

                b.HasKey("IdWebPage");

                b.HasIndex("IdBussines", "Slug")
                    .IsUnique();

                b.ToTable("web_page", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProduct", b =>
            {
                b.Property<Guid>("IdWebProduct")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_product");

                b.Property<DateTime>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<Guid?>("CreatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("created_by");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<Guid>("IdProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product");

                b.Property<Guid?>("IdProductStatusPrice")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_product_status_price");

                b.Property<Guid?>("IdWebBadge")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_badge");

                b.Property<Guid>("IdWebCategory")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_category");

                b.Property<bool>("IsActive")
                    .HasColumnType("bit")
                    .HasColumnName("is_active");

                b.Property<bool>("IsFeatured")
                    .HasColumnType("bit")
                    .HasColumnName("is_featured");

                b.Property<bool>("IsPublished")
                    .HasColumnType("bit")
                    .HasColumnName("is_published");

                b.Property<string>("LongDescription")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("long_description");

                b.Property<string>("MetaDescription")
                    .HasMaxLength(170)
                    .HasColumnType("nvarchar(170)")
                    .HasColumnName("meta_description");

                b.Property<string>("MetaTitle")
                    .HasMaxLength(70)
                    .HasColumnType("nvarchar(70)")
                    .HasColumnName("meta_title");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("name");

                b.Property<DateTime?>("OfferEndDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("offer_end_date");

                b.Property<string>("OfferLabel")
                    .HasMaxLength(60)
                    .HasColumnType("nvarchar(60)")
                    .HasColumnName("offer_label");

                b.Property<decimal?>("OfferPrice")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("offer_price");

                b.Property<DateTime?>("OfferStartDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("offer_start_date");

                b.Property<string>("ShortDescription")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("short_description");

                b.Property<string>("Slogan")
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("slogan");

                b.Property<string>("Slug")
                    .IsRequired()
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("slug");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.Property<Guid?>("UpdatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("updated_by");

                b.Property<decimal?>("WebPrice")
                    .HasColumnType("decimal(18,2)")
                    .HasColumnName("web_price");

                b.HasKey("IdWebProduct");

                b.HasIndex("IdProduct");

                b.HasIndex("IdProductStatusPrice");

                b.HasIndex("IdWebBadge");

                b.HasIndex("IdWebCategory");

                b.HasIndex("IdBussines", "Slug")
                    .IsUnique();

                b.ToTable("web_product", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProductMedia", b =>
            {
                b.Property<Guid>("IdWebProductMedia")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_product_media");

                b.Property<string>("AltText")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("alt_text");

                b.Property<DateTime>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<double?>("FocalX")
                    .HasColumnType("float")
                    .HasColumnName("focal_x");

                b.Property<double?>("FocalY")
                    .HasColumnType("float")
                    .HasColumnName("focal_y");

                b.Property<Guid>("IdWebProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_product");

                b.Property<bool>("IsMain")
                    .HasColumnType("bit")
                    .HasColumnName("is_main");

                b.Property<string>("MediaPathBase")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("media_path_base");

                b.Property<int>("MediaType")
                    .HasColumnType("int")
                    .HasColumnName("media_type");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.Property<string>("ThumbnailPath")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("thumbnail_path");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.HasKey("IdWebProductMedia");

                b.HasIndex("IdWebProduct");

                b.ToTable("web_product_media", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProductRelated", b =>
            {
                b.Property<Guid>("IdWebProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_product");

                b.Property<Guid>("IdRelatedWebProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_related_web_product");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.HasKey("IdWebProduct", "IdRelatedWebProduct");

                b.HasIndex("IdRelatedWebProduct");

                b.ToTable("web_product_related", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProductSpec", b =>
            {
                b.Property<Guid>("IdWebProductSpec")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_product_spec");

                b.Property<string>("GroupName")
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("group_name");

                b.Property<Guid>("IdWebProduct")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_product");

                b.Property<string>("Label")
                    .IsRequired()
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("label");

                b.Property<int>("SortOrder")
                    .HasColumnType("int")
                    .HasColumnName("sort_order");

                b.Property<string>("Value")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("value");

                b.HasKey("IdWebProductSpec");

                b.HasIndex("IdWebProduct");

                b.ToTable("web_product_spec", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebRedirect", b =>
            {
                b.Property<Guid>("IdWebRedirect")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_web_redirect");

                b.Property<DateTime>("CreateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("create_date");

                b.Property<string>("FromSlug")
                    .IsRequired()
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("from_slug");

                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<int>("RedirectType")
                    .HasColumnType("int")
                    .HasColumnName("redirect_type");

                b.Property<string>("ToSlug")
                    .IsRequired()
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("to_slug");

                b.HasKey("IdWebRedirect");

                b.HasIndex("IdBussines", "FromSlug");

                b.ToTable("web_redirect", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebSeoSettings", b =>
            {
                b.Property<Guid>("IdBussines")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("ID_bussines");

                b.Property<string>("DefaultMetaDescription")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("default_meta_description");

                b.Property<string>("DefaultOgImagePath")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("default_og_image_path");

                b.Property<string>("FacebookUrl")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("facebook_url");

                b.Property<string>("InstagramUrl")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("instagram_url");

                b.Property<string>("LocalBusinessAddress")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("local_business_address");

                b.Property<string>("LocalBusinessHours")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("local_business_hours");

                b.Property<string>("LocalBusinessLat")
                    .HasMaxLength(30)
                    .HasColumnType("nvarchar(30)")
                    .HasColumnName("local_business_lat");

                b.Property<string>("LocalBusinessLng")
                    .HasMaxLength(30)
                    .HasColumnType("nvarchar(30)")
                    .HasColumnName("local_business_lng");

                b.Property<string>("OrganizationLogoPath")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("organization_logo_path");

                b.Property<string>("RobotsTxtExtraRules")
                    .HasColumnType("nvarchar(max)")
                    .HasColumnName("robots_txt_extra_rules");

                b.Property<string>("SiteTitle")
                    .HasMaxLength(120)
                    .HasColumnType("nvarchar(120)")
                    .HasColumnName("site_title");

                b.Property<string>("SiteTitleSeparator")
                    .HasMaxLength(10)
                    .HasColumnType("nvarchar(10)")
                    .HasColumnName("site_title_separator");

                b.Property<string>("TwitterUrl")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("twitter_url");

                b.Property<DateTime?>("UpdateDate")
                    .HasColumnType("datetime2")
                    .HasColumnName("update_date");

                b.Property<Guid?>("UpdatedBy")
                    .HasColumnType("uniqueidentifier")
                    .HasColumnName("updated_by");

                b.Property<string>("WhatsappDefaultMessage")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)")
                    .HasColumnName("whatsapp_default_message");

                b.Property<string>("WhatsappNumber")
                    .HasMaxLength(30)
                    .HasColumnType("nvarchar(30)")
                    .HasColumnName("whatsapp_number");

                b.Property<string>("YoutubeUrl")
                    .HasMaxLength(300)
                    .HasColumnType("nvarchar(300)")
                    .HasColumnName("youtube_url");

                b.HasKey("IdBussines");

                b.ToTable("web_seo_settings", "Us3r_1nv3ntory");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOffice", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany("BranchOffices")
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOfficeInventory", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("BranchOfficeInventories")
                    .HasForeignKey("IdBranchOffice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Product", "IdProductNavigation")
                    .WithMany("BranchOfficeInventories")
                    .HasForeignKey("IdProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNavigation")
                    .WithMany("BranchOfficeInventories")
                    .HasForeignKey("IdProductStatusPrice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBranchOfficeNavigation");

                b.Navigation("IdProductNavigation");

                b.Navigation("IdProductStatusPriceNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOfficeUser", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("BranchOfficeUsers")
                    .HasForeignKey("IdBranchOffice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBranchOfficeNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Category", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany("Categories")
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.CategoryPermission", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.TypePermission", "IdTypePermissionNavigation")
                    .WithMany("CategoryPermissions")
                    .HasForeignKey("IdTypePermission")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdTypePermissionNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.CategoryPermissionRole", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.CategoryPermission", "IdCategoryPermissionNavigation")
                    .WithMany("CategoryPermissionRoles")
                    .HasForeignKey("IdCategoryPermission")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Role", "IdRoleNavigation")
                    .WithMany("CategoryPermissionRoles")
                    .HasForeignKey("IdRole")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdCategoryPermissionNavigation");

                b.Navigation("IdRoleNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Change", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("Changes")
                    .HasForeignKey("IdBranchOffice")
                    .IsRequired();

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.EncBill", "IdEncBillNavigation")
                    .WithMany("Changes")
                    .HasForeignKey("IdEncBill")
                    .OnDelete(DeleteBehavior.SetNull);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceLastNavigation")
                    .WithMany("ChangeIdProductStatusPriceLastNavigations")
                    .HasForeignKey("IdProductStatusPriceLast")
                    .IsRequired();

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNewNavigation")
                    .WithMany("ChangeIdProductStatusPriceNewNavigations")
                    .HasForeignKey("IdProductStatusPriceNew")
                    .IsRequired();

                b.Navigation("IdBranchOfficeNavigation");

                b.Navigation("IdEncBillNavigation");

                b.Navigation("IdProductStatusPriceLastNavigation");

                b.Navigation("IdProductStatusPriceNewNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Combo", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany("Combos")
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ComboCategory", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Category", "IdCategoryNavigation")
                    .WithMany("ComboCategories")
                    .HasForeignKey("IdCategory")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Combo", "IdComboNavigation")
                    .WithMany("ComboCategories")
                    .HasForeignKey("IdCombo")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdCategoryNavigation");

                b.Navigation("IdComboNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ComboProduct", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Combo", "IdComboNavigation")
                    .WithMany("ComboProducts")
                    .HasForeignKey("IdCombo")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNavigation")
                    .WithMany("ComboProducts")
                    .HasForeignKey("IdProductStatusPrice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdComboNavigation");

                b.Navigation("IdProductStatusPriceNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.DetailBill", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.EncBill", "IdEncBillNavigation")
                    .WithMany("DetailBills")
                    .HasForeignKey("IdEncBill")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNavigation")
                    .WithMany("DetailBills")
                    .HasForeignKey("IdProductStatusPrice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdEncBillNavigation");

                b.Navigation("IdProductStatusPriceNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.DetailPaymentBill", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.EncPaymentBill", "IdEncPaymentBillNavigation")
                    .WithMany("DetailPaymentBills")
                    .HasForeignKey("IdEncPaymentBill")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.TypePayment", "IdTypePaymentNavigation")
                    .WithMany("DetailPaymentBills")
                    .HasForeignKey("IdTypePayment")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdEncPaymentBillNavigation");

                b.Navigation("IdTypePaymentNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.DetailRequest", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.EncRequest", "IdEncRequestNavigation")
                    .WithMany("DetailRequests")
                    .HasForeignKey("IdEncRequest");

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNavigation")
                    .WithMany("DetailRequests")
                    .HasForeignKey("IdProductStatusPrice");

                b.Navigation("IdEncRequestNavigation");

                b.Navigation("IdProductStatusPriceNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncBill", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("EncBills")
                    .HasForeignKey("IdBranchOffice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBranchOfficeNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncPaymentBill", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("EncPaymentBills")
                    .HasForeignKey("IdBranchOffice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.EncBill", "IdEncBillNavigation")
                    .WithMany("EncPaymentBills")
                    .HasForeignKey("IdEncBill")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBranchOfficeNavigation");

                b.Navigation("IdEncBillNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncRequest", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeDepositNavigation")
                    .WithMany("EncRequestIdBranchOfficeDepositNavigations")
                    .HasForeignKey("IdBranchOfficeDeposit");

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeSendNavigation")
                    .WithMany("EncRequestIdBranchOfficeSendNavigations")
                    .HasForeignKey("IdBranchOfficeSend");

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.EncBill", "IdEncBillNavigation")
                    .WithMany("EncRequests")
                    .HasForeignKey("IdEncBill");

                b.Navigation("IdBranchOfficeDepositNavigation");

                b.Navigation("IdBranchOfficeSendNavigation");

                b.Navigation("IdEncBillNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.HisotrySmallBox", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.SmallBox", "IdSmallBoxNavigation")
                    .WithMany("HisotrySmallBoxes")
                    .HasForeignKey("IdSmallBox")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.TypeSmallBox", "IdTypeSmallBoxNavigation")
                    .WithMany("HisotrySmallBoxes")
                    .HasForeignKey("IdTypeSmallBox")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdSmallBoxNavigation");

                b.Navigation("IdTypeSmallBoxNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.MovementInventory", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("MovementInventories")
                    .HasForeignKey("IdBranchOffice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Product", "IdProductNavigation")
                    .WithMany("MovementInventories")
                    .HasForeignKey("IdProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNavigation")
                    .WithMany("MovementInventories")
                    .HasForeignKey("IdProductStatusPrice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.TypeMovementInventory", "IdTypeMovementInventoryNavigation")
                    .WithMany("MovementInventories")
                    .HasForeignKey("IdTypeMovementInventory")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBranchOfficeNavigation");

                b.Navigation("IdProductNavigation");

                b.Navigation("IdProductStatusPriceNavigation");

                b.Navigation("IdTypeMovementInventoryNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.PaymentQuotum", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.TypePayment", "IdTypePaymentNavigation")
                    .WithMany("PaymentQuota")
                    .HasForeignKey("IdTypePayment")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdTypePaymentNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.PermisionRole", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Permission", "IdPermissionNavigation")
                    .WithMany("PermisionRoles")
                    .HasForeignKey("IdPermission")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Role", "IdRoleNavigation")
                    .WithMany("PermisionRoles")
                    .HasForeignKey("IdRole")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdPermissionNavigation");

                b.Navigation("IdRoleNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Permission", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.CategoryPermission", "IdCategoryPermissionNavigation")
                    .WithMany("Permissions")
                    .HasForeignKey("IdCategoryPermission")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdCategoryPermissionNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Product", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Category", "IdCategoryNavigation")
                    .WithMany("Products")
                    .HasForeignKey("IdCategory")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdCategoryNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ProductStatus", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany("ProductStatuses")
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Product", "IdProductNavigation")
                    .WithMany("ProductStatusPrices")
                    .HasForeignKey("IdProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatus", "IdProductStatusNavigation")
                    .WithMany("ProductStatusPrices")
                    .HasForeignKey("IdProductStatus")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdProductNavigation");

                b.Navigation("IdProductStatusNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Repair", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("Repairs")
                    .HasForeignKey("IdBranchOffice");

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.EncBill", "IdEncBillNavigation")
                    .WithMany("Repairs")
                    .HasForeignKey("IdEncBill")
                    .OnDelete(DeleteBehavior.SetNull);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNavigation")
                    .WithMany("Repairs")
                    .HasForeignKey("IdProductStatusPrice");

                b.Navigation("IdBranchOfficeNavigation");

                b.Navigation("IdEncBillNavigation");

                b.Navigation("IdProductStatusPriceNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Role", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany("Roles")
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.SmallBox", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.BranchOffice", "IdBranchOfficeNavigation")
                    .WithMany("SmallBoxes")
                    .HasForeignKey("IdBranchOffice")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBranchOfficeNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypePayment", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany("TypePayments")
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebAuditLog", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebBadge", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebBrand", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebCategory", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Category", "IdCategoryNavigation")
                    .WithMany()
                    .HasForeignKey("IdCategory")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");

                b.Navigation("IdCategoryNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebFourOhFourLog", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebHomeConfig", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.WebProduct", "DealBannerWebProduct")
                    .WithMany()
                    .HasForeignKey("DealBannerWebProductId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("DealBannerWebProduct");

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebPage", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProduct", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Product", "IdProductNavigation")
                    .WithMany()
                    .HasForeignKey("IdProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", "IdProductStatusPriceNavigation")
                    .WithMany()
                    .HasForeignKey("IdProductStatusPrice")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.WebBadge", "IdWebBadgeNavigation")
                    .WithMany("WebProducts")
                    .HasForeignKey("IdWebBadge")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.WebCategory", "IdWebCategoryNavigation")
                    .WithMany("WebProducts")
                    .HasForeignKey("IdWebCategory")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdBussinesNavigation");

                b.Navigation("IdProductNavigation");

                b.Navigation("IdProductStatusPriceNavigation");

                b.Navigation("IdWebBadgeNavigation");

                b.Navigation("IdWebCategoryNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProductMedia", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.WebProduct", "IdWebProductNavigation")
                    .WithMany("WebProductMedia")
                    .HasForeignKey("IdWebProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdWebProductNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProductRelated", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.WebProduct", "IdRelatedWebProductNavigation")
                    .WithMany()
                    .HasForeignKey("IdRelatedWebProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("SisInventarios.Infrastructure.Data.Entities.WebProduct", "IdWebProductNavigation")
                    .WithMany()
                    .HasForeignKey("IdWebProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdRelatedWebProductNavigation");

                b.Navigation("IdWebProductNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProductSpec", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.WebProduct", "IdWebProductNavigation")
                    .WithMany("WebProductSpecs")
                    .HasForeignKey("IdWebProduct")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.Cascade);

                b.Navigation("IdWebProductNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebRedirect", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebSeoSettings", b =>
            {
                b.HasOne("SisInventarios.Infrastructure.Data.Entities.Business", "IdBussinesNavigation")
                    .WithMany()
                    .HasForeignKey("IdBussines")
                    .IsRequired()
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("IdBussinesNavigation");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.BranchOffice", b =>
            {
                b.Navigation("BranchOfficeInventories");

                b.Navigation("BranchOfficeUsers");

                b.Navigation("Changes");

                b.Navigation("EncBills");

                b.Navigation("EncPaymentBills");

                b.Navigation("EncRequestIdBranchOfficeDepositNavigations");

                b.Navigation("EncRequestIdBranchOfficeSendNavigations");

                b.Navigation("MovementInventories");

                b.Navigation("Repairs");

                b.Navigation("SmallBoxes");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Business", b =>
            {
                b.Navigation("BranchOffices");

                b.Navigation("Categories");

                b.Navigation("Combos");

                b.Navigation("ProductStatuses");

                b.Navigation("Roles");

                b.Navigation("TypePayments");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Category", b =>
            {
                b.Navigation("ComboCategories");

                b.Navigation("Products");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.CategoryPermission", b =>
            {
                b.Navigation("CategoryPermissionRoles");

                b.Navigation("Permissions");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Combo", b =>
            {
                b.Navigation("ComboCategories");

                b.Navigation("ComboProducts");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncBill", b =>
            {
                b.Navigation("Changes");

                b.Navigation("DetailBills");

                b.Navigation("EncPaymentBills");

                b.Navigation("EncRequests");

                b.Navigation("Repairs");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncPaymentBill", b =>
            {
                b.Navigation("DetailPaymentBills");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.EncRequest", b =>
            {
                b.Navigation("DetailRequests");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Permission", b =>
            {
                b.Navigation("PermisionRoles");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Product", b =>
            {
                b.Navigation("BranchOfficeInventories");

                b.Navigation("MovementInventories");

                b.Navigation("ProductStatusPrices");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ProductStatus", b =>
            {
                b.Navigation("ProductStatusPrices");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.ProductStatusPrice", b =>
            {
                b.Navigation("BranchOfficeInventories");

                b.Navigation("ChangeIdProductStatusPriceLastNavigations");

                b.Navigation("ChangeIdProductStatusPriceNewNavigations");

                b.Navigation("ComboProducts");

                b.Navigation("DetailBills");

                b.Navigation("DetailRequests");

                b.Navigation("MovementInventories");

                b.Navigation("Repairs");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.Role", b =>
            {
                b.Navigation("CategoryPermissionRoles");

                b.Navigation("PermisionRoles");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.SmallBox", b =>
            {
                b.Navigation("HisotrySmallBoxes");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypeMovementInventory", b =>
            {
                b.Navigation("MovementInventories");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypePayment", b =>
            {
                b.Navigation("DetailPaymentBills");

                b.Navigation("PaymentQuota");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypePermission", b =>
            {
                b.Navigation("CategoryPermissions");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.TypeSmallBox", b =>
            {
                b.Navigation("HisotrySmallBoxes");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebBadge", b =>
            {
                b.Navigation("WebProducts");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebCategory", b =>
            {
                b.Navigation("WebProducts");
            });

            modelBuilder.Entity("SisInventarios.Infrastructure.Data.Entities.WebProduct", b =>
            {
                b.Navigation("WebProductMedia");

                b.Navigation("WebProductSpecs");
            });
        }
    }
}
