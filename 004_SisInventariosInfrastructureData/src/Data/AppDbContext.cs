/*
 * Maps inventory, billing, permission and web-portal entities to tables, columns and relationships
 * for Entity Framework Core, and also serves as the unit of work. OnModelCreating first applies
 * the entity configuration classes found in this assembly, then configures each entity inline:
 * table and column names, lengths, decimal precision, indexes, foreign keys with their delete
 * rules, and seed rows for departments. Business-scoped entities get a query filter that reads
 * CurrentBusinessId, which comes from the optional current-user service, so an authenticated user
 * who is not a SysAdmin only queries rows of their own business.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Infrastructure.Data.Entities;
using DomainUser = SisInventarios.Domain.Entities.User;

namespace SisInventarios.Infrastructure.Data;

public partial class AppDbContext : DbContext, IUnitOfWork
{
    /// <summary>
    /// Read on every query through CurrentBusinessId rather than once when the model is built; when
    /// no service is supplied, the business filters are switched off.
    /// </summary>
    private readonly ICurrentUserService? _currentUser;

    /// <summary>
    /// Options alone are enough to build the context; without a current-user service
    /// CurrentBusinessId is null and every business filter lets all rows through.
    /// </summary>
    public AppDbContext(DbContextOptions<AppDbContext> options, ICurrentUserService? currentUser = null)
        : base(options)
    {
        _currentUser = currentUser;
    }

    /// <summary>
    /// Empresa del Global Query Filter de BusinessId; null (sin filtro) cuando no hay usuario o es SysAdmin.
    /// </summary>
    private Guid? CurrentBusinessId
        => _currentUser is { IsAuthenticated: true, IsSysAdmin: false } ? _currentUser.BusinessId : null;

    /// <summary>
    /// The web-portal sets come first. DbContext assigns every DbSet property when it is
    /// constructed, so the null! initializers only quiet nullable-reference warnings and are not
    /// what the properties hold at run time.
    /// </summary>
    public virtual DbSet<WebProduct> WebProducts { get; set; } = null!;
    public virtual DbSet<WebCategory> WebCategories { get; set; } = null!;
    public virtual DbSet<WebBadge> WebBadges { get; set; } = null!;
    public virtual DbSet<WebPage> WebPages { get; set; } = null!;
    public virtual DbSet<WebAuditLog> WebAuditLogs { get; set; } = null!;
    public virtual DbSet<WebFourOhFourLog> WebFourOhFourLogs { get; set; } = null!;
    public virtual DbSet<WebHomeConfig> WebHomeConfigs { get; set; } = null!;
    public virtual DbSet<WebHomeSlide> WebHomeSlides { get; set; } = null!;
    public virtual DbSet<WebBrand> WebBrands { get; set; } = null!;
    public virtual DbSet<WebRedirect> WebRedirects { get; set; } = null!;
    public virtual DbSet<WebSeoSettings> WebSeoSettings { get; set; } = null!;
    public virtual DbSet<WebProductMedia> WebProductMedia { get; set; } = null!;
    public virtual DbSet<WebProductSpec> WebProductSpecs { get; set; } = null!;
    public virtual DbSet<WebProductRelated> WebProductRelateds { get; set; } = null!;
    public virtual DbSet<Business> Businesses { get; set; } = null!;
    public virtual DbSet<BranchOffice> BranchOffices { get; set; } = null!;
    public virtual DbSet<BranchOfficeMedia> BranchOfficeMedia { get; set; } = null!;
    public virtual DbSet<Category> Categories { get; set; } = null!;
    public virtual DbSet<Product> Products { get; set; } = null!;
    /// <summary>
    /// Users is typed with the domain User class rather than an infrastructure entity; DomainUser
    /// in OnModelCreating is an alias for this same type.
    /// </summary>
    public virtual DbSet<SisInventarios.Domain.Entities.User> Users { get; set; } = null!;
    public virtual DbSet<BranchOfficeInventory> BranchOfficeInventories { get; set; } = null!;
    public virtual DbSet<BranchOfficeInventoryLog> BranchOfficeInventoryLogs { get; set; } = null!;
    public virtual DbSet<BranchOfficeUser> BranchOfficeUsers { get; set; } = null!;
    public virtual DbSet<CategoryPermission> CategoryPermissions { get; set; } = null!;
    public virtual DbSet<CategoryPermissionRole> CategoryPermissionRoles { get; set; } = null!;
    public virtual DbSet<Change> Changes { get; set; } = null!;
    public virtual DbSet<Combo> Combos { get; set; } = null!;
    public virtual DbSet<ComboCategory> ComboCategories { get; set; } = null!;
    public virtual DbSet<ComboProduct> ComboProducts { get; set; } = null!;
    public virtual DbSet<Department> Departments { get; set; } = null!;
    public virtual DbSet<DetailBill> DetailBills { get; set; } = null!;
    public virtual DbSet<DetailPaymentBill> DetailPaymentBills { get; set; } = null!;
    public virtual DbSet<DetailRequest> DetailRequests { get; set; } = null!;
    public virtual DbSet<EncBill> EncBills { get; set; } = null!;
    public virtual DbSet<EncPaymentBill> EncPaymentBills { get; set; } = null!;
    public virtual DbSet<EncRequest> EncRequests { get; set; } = null!;
    public virtual DbSet<HisotrySmallBox> HisotrySmallBoxes { get; set; } = null!;
    public virtual DbSet<MovementInventory> MovementInventories { get; set; } = null!;
    public virtual DbSet<PaymentQuotum> PaymentQuota { get; set; } = null!;
    public virtual DbSet<PermisionRole> PermisionRoles { get; set; } = null!;
    public virtual DbSet<Permission> Permissions { get; set; } = null!;
    public virtual DbSet<ProductStatus> ProductStatuses { get; set; } = null!;
    public virtual DbSet<ProductStatusPrice> ProductStatusPrices { get; set; } = null!;
    public virtual DbSet<Repair> Repairs { get; set; } = null!;
    public virtual DbSet<Role> Roles { get; set; } = null!;
    public virtual DbSet<SmallBox> SmallBoxes { get; set; } = null!;
    public virtual DbSet<TypeMovementInventory> TypeMovementInventories { get; set; } = null!;
    public virtual DbSet<TypePayment> TypePayments { get; set; } = null!;
    public virtual DbSet<TypePermission> TypePermissions { get; set; } = null!;
    public virtual DbSet<TypeSmallBox> TypeSmallBoxes { get; set; } = null!;

    /// <summary>
    /// EF builds this model once and caches it for the context type. The filters below still change
    /// per request because they reference CurrentBusinessId, a member of this context, which EF
    /// reads from whichever instance runs the query instead of freezing the value seen while
    /// building.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Every table mapped below is created and queried in this default schema unless a
        // configuration names a schema of its own.
        modelBuilder.HasDefaultSchema("Us3r_1nv3ntory");
        // Assembly configurations are applied before the inline blocks; where both set the same
        // property, relationship or table, the inline call, made later, is the one that takes
        // effect.
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(AppDbContext).Assembly);

        // The one entity here that comes from the domain layer; it is keyed by Id and stored in
        // table user with key column id_user.
        modelBuilder.Entity<DomainUser>(entity =>
        {
            entity.HasKey(e => e.Id);

            entity.ToTable("user");

            entity.Property(e => e.Id).HasColumnName("id_user");

            entity.Property(e => e.Address).HasMaxLength(500).HasColumnName("address");

            // This business column is id_bussines in lower case, while the other tables use
            // ID_bussines; on a server that compares quoted identifiers case-sensitively the names
            // must match the database exactly.
            entity.Property(e => e.BusinessId).HasColumnName("id_bussines");

            // Email and both name columns are declared optional, so users can be stored without
            // them even if the CLR properties are non-nullable strings.
            entity.Property(e => e.Email).IsRequired(false).HasMaxLength(200).HasColumnName("email");

            entity.Property(e => e.FirstName).IsRequired(false).HasMaxLength(200).HasColumnName("first_name");

            entity.Property(e => e.LastName).IsRequired(false).HasMaxLength(200).HasColumnName("last_name");

            // Password and Phone keep their limits of 255 and 50 characters but are not marked
            // optional here, so whether they accept null follows the property's own nullability.
            entity.Property(e => e.Password).HasMaxLength(255).HasColumnName("password");

            entity.Property(e => e.Phone).HasMaxLength(50).HasColumnName("phone");

            entity.Property(e => e.RoleId).HasColumnName("id_role");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.Sysadmin).HasColumnName("sysadmin");

            entity.Property(e => e.UserName).HasMaxLength(100).HasColumnName("username");

            // An authenticated user of business A who is not a SysAdmin sees only users of
            // business A; a SysAdmin, an anonymous request or a context without the service sees
            // users of every business. The same comparison is repeated for the other
            // business-scoped entities below.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.BusinessId == CurrentBusinessId);
        });

        modelBuilder.Entity<BranchOffice>(entity =>
        {
            entity.HasKey(e => e.IdBranchOffice);

            entity.ToTable("branch_office");

            entity.HasIndex(e => e.IdBussines);

            entity.HasIndex(e => e.IdDepartment);

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.Address).HasColumnName("address");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.Hours).HasMaxLength(200).HasColumnName("hours");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IdDepartment).HasColumnName("ID_department");

            // Latitude and longitude are stored as text of at most 30 characters, not as numbers,
            // so the column type does not check that they are coordinates.
            entity.Property(e => e.Latitude).HasMaxLength(30).HasColumnName("latitude");

            entity.Property(e => e.Longitude).HasMaxLength(30).HasColumnName("longitude");

            entity.Property(e => e.Name).IsRequired(false).HasColumnName("name");

            entity.Property(e => e.Phone).HasColumnName("phone");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.WhatsappNumber).HasMaxLength(30).HasColumnName("whatsapp_number");

            // Deleting a business deletes its branch offices in the database, and that delete
            // continues into the tables below that cascade from branch office: inventory, media,
            // branch users, bills, payment bills, inventory movements and small boxes.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany(p => p.BranchOffices)
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.Cascade);

            // Deleting a department keeps its branch offices and clears their ID_department, which
            // needs IdDepartment to be a nullable key.
            entity.HasOne(d => d.IdDepartmentNavigation).WithMany(p => p.BranchOffices)
                .HasForeignKey(d => d.IdDepartment)
                .OnDelete(DeleteBehavior.SetNull);

            // For a non-admin user, branch offices of other businesses are invisible, also when
            // they would be loaded through a navigation or Include from another entity.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<BranchOfficeInventory>(entity =>
        {
            entity.HasKey(e => e.IdBranchOfficeInventory);

            // The trigger is declared so EF knows the table has one and adjusts how it writes to
            // it; on SQL Server, for example, EF then avoids the OUTPUT clause that a table with
            // triggers rejects. The trigger body itself lives in the database, not in this model.
            entity.ToTable("branch_office_inventory", tb => tb.HasTrigger("trg_branch_office_inventory"));

            entity.HasIndex(e => e.IdBranchOffice);

            entity.HasIndex(e => e.IdProduct);

            entity.HasIndex(e => e.IdProductStatusPrice);

            entity.Property(e => e.IdBranchOfficeInventory).HasColumnName("ID_branch_office_inventory");

            entity.Property(e => e.Amount).HasColumnName("amount");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.IdProduct).HasColumnName("ID_product");

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // Each of the three parents removes the inventory row when deleted: its branch office,
            // its product or its status-price.
            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.BranchOfficeInventories)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdProductNavigation).WithMany(p => p.BranchOfficeInventories)
                .HasForeignKey(d => d.IdProduct)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdProductStatusPriceNavigation).WithMany(p => p.BranchOfficeInventories)
                .HasForeignKey(d => d.IdProductStatusPrice)
                .OnDelete(DeleteBehavior.Cascade);
        });

        // Keeps paired old and new values for amount, branch office, product and status-price,
        // together with event type, date and user name; this block configures no foreign key or
        // index, so the ids are mapped as plain columns.
        modelBuilder.Entity<BranchOfficeInventoryLog>(entity =>
        {
            entity.HasKey(e => e.IdLog);

            entity.ToTable("branch_office_inventory_log");

            entity.Property(e => e.IdLog).HasColumnName("ID_log");

            entity.Property(e => e.AmountNew).HasColumnName("amount_new");

            entity.Property(e => e.AmountOld).HasColumnName("amount_old");

            entity.Property(e => e.EventDate).HasColumnName("event_date");

            entity.Property(e => e.EventType).HasColumnName("event_type");

            entity.Property(e => e.IdBranchOfficeInventory).HasColumnName("ID_branch_office_inventory");

            entity.Property(e => e.IdBranchOfficeNew).HasColumnName("ID_branch_office_new");

            entity.Property(e => e.IdBranchOfficeOld).HasColumnName("ID_branch_office_old");

            entity.Property(e => e.IdProductNew).HasColumnName("ID_product_new");

            entity.Property(e => e.IdProductOld).HasColumnName("ID_product_old");

            entity.Property(e => e.IdProductStatusPriceNew).HasColumnName("ID_product_status_price_new");

            entity.Property(e => e.IdProductStatusPriceOld).HasColumnName("ID_product_status_price_old");

            entity.Property(e => e.UserName).HasColumnName("user_name");
        });

        modelBuilder.Entity<BranchOfficeMedia>(entity =>
        {
            entity.HasKey(e => e.IdBranchOfficeMedia);

            entity.ToTable("branch_office_media");

            entity.HasIndex(e => e.IdBranchOffice);

            entity.Property(e => e.IdBranchOfficeMedia).HasColumnName("ID_branch_office_media");

            entity.Property(e => e.AltText).HasMaxLength(300).HasColumnName("alt_text");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.IsMain).HasColumnName("is_main");

            entity.Property(e => e.MediaPathBase).HasMaxLength(500).HasColumnName("media_path_base");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // Media rows go with their branch office; the cascade removes only rows, while files
            // that MediaPathBase points to lie outside the database and stay untouched.
            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.Media)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<BranchOfficeUser>(entity =>
        {
            entity.HasKey(e => e.IdBranchOfficeUser);

            entity.ToTable("branch_office_user");

            entity.HasIndex(e => e.IdBranchOffice);

            entity.Property(e => e.IdBranchOfficeUser).HasColumnName("ID_branch_office_user");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            // IdUser is a plain column in this mapping; only the branch office side of the
            // assignment has a relationship configured.
            entity.Property(e => e.IdUser).HasColumnName("ID_user");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // Deleting a branch office removes its user assignments, not the users themselves.
            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.BranchOfficeUsers)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<Business>(entity =>
        {
            entity.HasKey(e => e.IdBussines);

            entity.ToTable("business");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.Address).HasColumnName("address");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.CreatedBy).HasColumnName("created_by");

            entity.Property(e => e.Name).IsRequired(false).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // The filter compares the key itself, so a non-admin user finds only their own
            // business row, and a lookup by another business id returns nothing instead of
            // failing.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<Category>(entity =>
        {
            entity.HasKey(e => e.IdCategory);

            entity.ToTable("category");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdCategory).HasColumnName("ID_category");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.Description).HasColumnName("description");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.Name).IsRequired(false).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // A business delete reaches its categories here and, through the product cascade
            // further down, the products of those categories as well.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany(p => p.Categories)
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.Cascade);

            // Category rows follow the business filter; Product, reached through IdCategory, is
            // given no filter of its own in this model.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<CategoryPermission>(entity =>
        {
            entity.HasKey(e => e.IdCategoryPermission);

            entity.ToTable("category_permission");

            entity.HasIndex(e => e.IdTypePermission);

            entity.Property(e => e.IdCategoryPermission).HasColumnName("ID_category_permission");

            entity.Property(e => e.ButtonName).HasColumnName("button_name");

            entity.Property(e => e.Description).HasColumnName("description");

            entity.Property(e => e.IdTypePermission).HasColumnName("ID_type_permission");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");

            // Deleting a permission type cascades to its category permissions, from them to their
            // permissions and role links, and from permissions on to their permission-role rows.
            entity.HasOne(d => d.IdTypePermissionNavigation).WithMany(p => p.CategoryPermissions)
                .HasForeignKey(d => d.IdTypePermission)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<CategoryPermissionRole>(entity =>
        {
            entity.HasKey(e => e.IdCategoryPermissionRole);

            entity.ToTable("category_permission_role");

            entity.HasIndex(e => e.IdCategoryPermission);

            entity.HasIndex(e => e.IdRole);

            entity.Property(e => e.IdCategoryPermissionRole).HasColumnName("ID_category_permission_role");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdCategoryPermission).HasColumnName("ID_category_permission");

            entity.Property(e => e.IdRole).HasColumnName("ID_role");

            // A role-to-category-permission link disappears when either side is deleted, while the
            // role and the category permission themselves stay.
            entity.HasOne(d => d.IdCategoryPermissionNavigation).WithMany(p => p.CategoryPermissionRoles)
                .HasForeignKey(d => d.IdCategoryPermission)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdRoleNavigation).WithMany(p => p.CategoryPermissionRoles)
                .HasForeignKey(d => d.IdRole)
                .OnDelete(DeleteBehavior.Cascade);
        });

        // This block sets no key, table name or relationship, only indexes, column names and the
        // amount's precision; key and table therefore come from the assembly configurations
        // applied earlier or from EF conventions and attributes.
        modelBuilder.Entity<Change>(entity =>
        {
            entity.HasIndex(e => e.IdBranchOffice);

            entity.HasIndex(e => e.IdEncBill);

            entity.HasIndex(e => e.IdProductStatusPriceLast);

            entity.HasIndex(e => e.IdProductStatusPriceNew);

            entity.Property(e => e.IdChanges).HasColumnName("id_changes");

            // Precision 18 with scale 2 leaves 16 digits before the point and 2 after, so an
            // amount such as 1234.567 cannot be kept with its third decimal; the other
            // HasPrecision(18, 2) columns below follow the same limit.
            entity.Property(e => e.Amount).HasPrecision(18, 2).HasColumnName("amount");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            // The last and new status-price ids are indexed, but this block configures no
            // relationship for either of them.
            entity.Property(e => e.IdProductStatusPriceLast).HasColumnName("ID_product_status_price_last");

            entity.Property(e => e.IdProductStatusPriceNew).HasColumnName("ID_product_status_price_new");

            entity.Property(e => e.IdUser).HasColumnName("ID_user");
        });

        modelBuilder.Entity<Combo>(entity =>
        {
            entity.HasKey(e => e.IdCombo);

            entity.ToTable("combo");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdCombo).HasColumnName("id_combo");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IdUser).HasColumnName("ID_user");

            entity.Property(e => e.MinimunPrice).HasPrecision(18, 2).HasColumnName("minimun_price");

            entity.Property(e => e.Name).IsRequired(false).HasColumnName("name");

            entity.Property(e => e.Price).HasPrecision(18, 2).HasColumnName("price");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.ValidDate).HasColumnName("valid_date");

            // Deleting a business removes its combos, and the combo cascades below then remove
            // their category and product lines.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany(p => p.Combos)
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.Cascade);

            // Combos follow the business filter; combo category and combo product rows carry no
            // filter of their own in this model.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<ComboCategory>(entity =>
        {
            entity.HasKey(e => e.IdComboCategory);

            entity.ToTable("combo_category");

            entity.HasIndex(e => e.IdCategory);

            entity.HasIndex(e => e.IdCombo);

            entity.Property(e => e.IdComboCategory).HasColumnName("id_combo_category");

            entity.Property(e => e.Amount).HasColumnName("amount");

            entity.Property(e => e.IdCategory).HasColumnName("ID_category");

            entity.Property(e => e.IdCombo).HasColumnName("id_combo");

            // A combo's category line disappears when either the category or the combo is deleted;
            // its Amount has no precision setting, unlike the combo's prices.
            entity.HasOne(d => d.IdCategoryNavigation).WithMany(p => p.ComboCategories)
                .HasForeignKey(d => d.IdCategory)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdComboNavigation).WithMany(p => p.ComboCategories)
                .HasForeignKey(d => d.IdCombo)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<ComboProduct>(entity =>
        {
            entity.HasKey(e => e.IdComboProduct);

            entity.ToTable("combo_product");

            entity.HasIndex(e => e.IdCombo);

            entity.HasIndex(e => e.IdProductStatusPrice);

            entity.Property(e => e.IdComboProduct).HasColumnName("id_combo_product");

            entity.Property(e => e.Amount).HasColumnName("amount");

            entity.Property(e => e.IdCombo).HasColumnName("id_combo");

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            // Combo product lines point at a status-price, not at a product directly; deleting
            // either the combo or that status-price removes the line.
            entity.HasOne(d => d.IdComboNavigation).WithMany(p => p.ComboProducts)
                .HasForeignKey(d => d.IdCombo)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdProductStatusPriceNavigation).WithMany(p => p.ComboProducts)
                .HasForeignKey(d => d.IdProductStatusPrice)
                .OnDelete(DeleteBehavior.Cascade);
        });

        // Departments carry no business column and no filter, so every business shares the same
        // list.
        modelBuilder.Entity<Department>(entity =>
        {
            entity.HasKey(e => e.IdDepartment);

            entity.ToTable("department");

            entity.Property(e => e.IdDepartment).HasColumnName("ID_department");

            // Code allows 10 characters and Name 80; the seeded codes use 5, such as GT-GU.
            entity.Property(e => e.Code).HasMaxLength(10).HasColumnName("code");

            entity.Property(e => e.Name).HasMaxLength(80).HasColumnName("name");

            // Seeds 22 departments with fixed Guids. EF compares seed rows by key when creating
            // migrations, so editing a name produces an update, while changing a Guid produces a
            // delete and an insert; that delete then clears ID_department on the affected branch
            // offices through the SetNull rule above.
            entity.HasData(
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000001"), Code = "GT-GU", Name = "Guatemala" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000002"), Code = "GT-AV", Name = "Alta Verapaz" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000003"), Code = "GT-BV", Name = "Baja Verapaz" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000004"), Code = "GT-CM", Name = "Chimaltenango" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000005"), Code = "GT-CQ", Name = "Chiquimula" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000006"), Code = "GT-PR", Name = "El Progreso" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000007"), Code = "GT-ES", Name = "Escuintla" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000008"), Code = "GT-HU", Name = "Huehuetenango" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000009"), Code = "GT-IZ", Name = "Izabal" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000010"), Code = "GT-JA", Name = "Jalapa" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000011"), Code = "GT-JU", Name = "Jutiapa" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000012"), Code = "GT-PE", Name = "Petén" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000013"), Code = "GT-QZ", Name = "Quetzaltenango" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000014"), Code = "GT-QC", Name = "Quiché" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000015"), Code = "GT-RE", Name = "Retalhuleu" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000016"), Code = "GT-SA", Name = "Sacatepéquez" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000017"), Code = "GT-SM", Name = "San Marcos" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000018"), Code = "GT-SR", Name = "Santa Rosa" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000019"), Code = "GT-SO", Name = "Sololá" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000020"), Code = "GT-SU", Name = "Suchitepéquez" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000021"), Code = "GT-TO", Name = "Totonicapán" },
                new Department { IdDepartment = new Guid("d0000000-0000-0000-0000-000000000022"), Code = "GT-ZA", Name = "Zacapa" });
        });

        modelBuilder.Entity<DetailBill>(entity =>
        {
            entity.HasKey(e => e.IdDetalBill);

            entity.ToTable("detail_bill");

            entity.HasIndex(e => e.IdEncBill);

            entity.HasIndex(e => e.IdProductStatusPrice);

            entity.Property(e => e.IdDetalBill).HasColumnName("id_detal_bill");

            entity.Property(e => e.Amount).HasColumnName("amount");

            entity.Property(e => e.Discount).HasPrecision(18, 2).HasColumnName("discount");

            // IdCombo is mapped as a plain column; the two relationships configured for bill lines
            // go to the bill header and to the status-price.
            entity.Property(e => e.IdCombo).HasColumnName("id_combo");

            entity.Property(e => e.IdEncBill).HasColumnName("id_enc_bill");

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            entity.Property(e => e.PriceUnit).HasPrecision(18, 2).HasColumnName("price_unit");

            // PriceUnit, Discount and SubTotal are stored as given with two decimals; nothing in
            // the mapping computes SubTotal from the other columns.
            entity.Property(e => e.SubTotal).HasPrecision(18, 2).HasColumnName("sub_total");

            entity.HasOne(d => d.IdEncBillNavigation).WithMany(p => p.DetailBills)
                .HasForeignKey(d => d.IdEncBill)
                .OnDelete(DeleteBehavior.Cascade);

            // Deleting a status-price deletes every bill line that used it, even though the bill
            // header itself stays.
            entity.HasOne(d => d.IdProductStatusPriceNavigation).WithMany(p => p.DetailBills)
                .HasForeignKey(d => d.IdProductStatusPrice)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<DetailPaymentBill>(entity =>
        {
            entity.HasKey(e => e.IdDetailPaymentBill);

            entity.ToTable("detail_payment_bill");

            entity.HasIndex(e => e.IdEncPaymentBill);

            entity.HasIndex(e => e.IdTypePayment);

            entity.Property(e => e.IdDetailPaymentBill).HasColumnName("id_detail_payment_bill");

            // AmountQuota has no precision set here, unlike Money and Percentage, which keep two
            // decimals.
            entity.Property(e => e.AmountQuota).HasColumnName("amount_quota");

            entity.Property(e => e.IdEncPaymentBill).HasColumnName("id_enc_payment_bill");

            entity.Property(e => e.IdTypePayment).HasColumnName("ID_type_payment");

            entity.Property(e => e.Money).HasPrecision(18, 2).HasColumnName("money");

            entity.Property(e => e.Percentage).HasPrecision(18, 2).HasColumnName("percentage");

            entity.HasOne(d => d.IdEncPaymentBillNavigation).WithMany(p => p.DetailPaymentBills)
                .HasForeignKey(d => d.IdEncPaymentBill)
                .OnDelete(DeleteBehavior.Cascade);

            // Deleting a payment type removes the payment detail rows that used it, as well as its
            // quota rows further down.
            entity.HasOne(d => d.IdTypePaymentNavigation).WithMany(p => p.DetailPaymentBills)
                .HasForeignKey(d => d.IdTypePayment)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<DetailRequest>(entity =>
        {
            entity.HasKey(e => e.IdDetailRequest);

            entity.ToTable("detail_request");

            entity.HasIndex(e => e.IdEncRequest);

            entity.HasIndex(e => e.IdProductStatusPrice);

            entity.Property(e => e.IdDetailRequest).HasColumnName("id_detail_request");

            entity.Property(e => e.Amount).HasColumnName("amount");

            entity.Property(e => e.Discount).HasPrecision(18, 2).HasColumnName("discount");

            entity.Property(e => e.IdEncRequest).HasColumnName("ID_enc_request");

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            entity.Property(e => e.PriceUnit).HasPrecision(18, 2).HasColumnName("price_unit");

            entity.Property(e => e.SubTotal).HasPrecision(18, 2).HasColumnName("sub_total");

            // ClientSetNull leaves the database side without action: EF sets IdEncRequest to null
            // only on detail rows it is tracking when the request is deleted, and any untracked
            // detail row makes the database reject the delete.
            entity.HasOne(d => d.IdEncRequestNavigation).WithMany(p => p.DetailRequests)
                .HasForeignKey(d => d.IdEncRequest)
                .OnDelete(DeleteBehavior.ClientSetNull);

            // The same client-side rule applies to the status-price, so in the database a price
            // with request lines cannot be deleted while those lines exist.
            entity.HasOne(d => d.IdProductStatusPriceNavigation).WithMany(p => p.DetailRequests)
                .HasForeignKey(d => d.IdProductStatusPrice)
                .OnDelete(DeleteBehavior.ClientSetNull);
        });

        modelBuilder.Entity<EncBill>(entity =>
        {
            entity.HasKey(e => e.IdEncBill);

            entity.ToTable("enc_bill");

            entity.HasIndex(e => e.IdBranchOffice);

            entity.Property(e => e.IdEncBill).HasColumnName("id_enc_bill");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.Gia).HasColumnName("gia");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.IdUser).HasColumnName("ID_user");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.NoBill).HasColumnName("no_bill");

            entity.Property(e => e.Observatiion).HasColumnName("observatiion");

            entity.Property(e => e.Phone).HasColumnName("phone");

            entity.Property(e => e.Total).HasPrecision(18, 2).HasColumnName("total");

            // Bills go with their branch office, and each bill then takes its detail lines and
            // payment headers with it; repairs stay, with their bill reference cleared.
            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.EncBills)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<EncPaymentBill>(entity =>
        {
            entity.HasKey(e => e.IdEncPaymentBill);

            entity.ToTable("enc_payment_bill");

            entity.HasIndex(e => e.IdBranchOffice);

            entity.HasIndex(e => e.IdEncBill);

            entity.Property(e => e.IdEncPaymentBill).HasColumnName("id_enc_payment_bill");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.IdEncBill).HasColumnName("id_enc_bill");

            entity.Property(e => e.IdUser).HasColumnName("ID_user");

            entity.Property(e => e.Total).HasPrecision(18, 2).HasColumnName("total");

            // A payment header is reached by two cascades from a branch office, directly here and
            // through its bill just below; either path removes it together with its detail rows.
            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.EncPaymentBills)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdEncBillNavigation).WithMany(p => p.EncPaymentBills)
                .HasForeignKey(d => d.IdEncBill)
                .OnDelete(DeleteBehavior.Cascade);
        });

        // Request headers get indexes and column names only: no key, table name or relationship is
        // set in this block, so the sending and depositing branch offices and the bill are linked
        // by plain id columns here.
        modelBuilder.Entity<EncRequest>(entity =>
        {
            entity.HasIndex(e => e.IdBranchOfficeDeposit);

            entity.HasIndex(e => e.IdBranchOfficeSend);

            entity.HasIndex(e => e.IdEncBill);

            entity.Property(e => e.IdEncRequest).HasColumnName("id_enc_request");

            entity.Property(e => e.Address).HasColumnName("address");

            // Advance, Remaining and Total keep two decimals; the mapping stores Remaining as
            // given and does not derive it from the other two.
            entity.Property(e => e.Advance).HasPrecision(18, 2).HasColumnName("advance");

            entity.Property(e => e.CloseDate).HasColumnName("close_date");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.CurrentState).HasColumnName("current_state");

            entity.Property(e => e.Gia).HasColumnName("gia");

            entity.Property(e => e.IdBranchOfficeDeposit).HasColumnName("ID_branch_office_deposit");

            entity.Property(e => e.IdBranchOfficeSend).HasColumnName("ID_branch_office_send");

            entity.Property(e => e.IdEncBill).HasColumnName("ID_enc_bill");

            entity.Property(e => e.IdUserClose).HasColumnName("ID_user_close");

            entity.Property(e => e.IdUserDeposit).HasColumnName("ID_user_deposit");

            entity.Property(e => e.IdUserManager).HasColumnName("ID_user_manager");

            entity.Property(e => e.IdUserSend).HasColumnName("ID_user_send");

            entity.Property(e => e.Invoice).HasColumnName("invoice");

            entity.Property(e => e.ManagerDate).HasColumnName("manager_date");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.ObservationRequest).HasColumnName("observation_request");

            entity.Property(e => e.Phone).HasColumnName("phone");

            entity.Property(e => e.Remaining).HasPrecision(18, 2).HasColumnName("remaining");

            entity.Property(e => e.Sale).HasColumnName("sale");

            entity.Property(e => e.SendDate).HasColumnName("send_date");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.Total).HasPrecision(18, 2).HasColumnName("total");
        });

        modelBuilder.Entity<HisotrySmallBox>(entity =>
        {
            entity.HasKey(e => e.IdHistorySmallBox);

            entity.ToTable("hisotry_small_box");

            entity.HasIndex(e => e.IdSmallBox);

            entity.HasIndex(e => e.IdTypeSmallBox);

            entity.Property(e => e.IdHistorySmallBox).HasColumnName("id_history_small_box");

            entity.Property(e => e.Amount).HasPrecision(18, 2).HasColumnName("amount");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.Detail).HasColumnName("detail");

            entity.Property(e => e.IdSmallBox).HasColumnName("id_small_box");

            entity.Property(e => e.IdTypeSmallBox).HasColumnName("id_type_small_box");

            entity.Property(e => e.IdUser).HasColumnName("ID_user");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // History entries go when their small box or their small-box type is deleted, so
            // deleting a type removes that type's history in every branch office.
            entity.HasOne(d => d.IdSmallBoxNavigation).WithMany(p => p.HisotrySmallBoxes)
                .HasForeignKey(d => d.IdSmallBox)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdTypeSmallBoxNavigation).WithMany(p => p.HisotrySmallBoxes)
                .HasForeignKey(d => d.IdTypeSmallBox)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<MovementInventory>(entity =>
        {
            entity.HasKey(e => e.IdMovementInventory);

            entity.ToTable("movement_inventory");

            entity.HasIndex(e => e.IdBranchOffice);

            entity.HasIndex(e => e.IdProduct);

            entity.HasIndex(e => e.IdProductStatusPrice);

            entity.HasIndex(e => e.IdTypeMovementInventory);

            entity.Property(e => e.IdMovementInventory).HasColumnName("ID_movement_inventory");

            // Before, Amount and After are stored as three independent columns; the mapping does
            // not tie After to Before and Amount.
            entity.Property(e => e.After).HasColumnName("after");

            entity.Property(e => e.Amount).HasColumnName("amount");

            entity.Property(e => e.Before).HasColumnName("before");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.IdProduct).HasColumnName("ID_product");

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            entity.Property(e => e.IdTypeMovementInventory).HasColumnName("ID_type_movement_inventory");

            entity.Property(e => e.IdUser).HasColumnName("ID_user");

            entity.Property(e => e.State).HasColumnName("state");

            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.MovementInventories)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdProductNavigation).WithMany(p => p.MovementInventories)
                .HasForeignKey(d => d.IdProduct)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdProductStatusPriceNavigation).WithMany(p => p.MovementInventories)
                .HasForeignKey(d => d.IdProductStatusPrice)
                .OnDelete(DeleteBehavior.Cascade);

            // Deleting a movement type deletes every movement of that type across all branch
            // offices and products, and the same happens for a product or status-price.
            entity.HasOne(d => d.IdTypeMovementInventoryNavigation).WithMany(p => p.MovementInventories)
                .HasForeignKey(d => d.IdTypeMovementInventory)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<PaymentQuotum>(entity =>
        {
            entity.HasKey(e => e.IdPaymentQuota);

            entity.ToTable("payment_quota");

            entity.HasIndex(e => e.IdTypePayment);

            entity.Property(e => e.IdPaymentQuota).HasColumnName("ID_payment_quota");

            entity.Property(e => e.Amount).HasColumnName("amount");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdTypePayment).HasColumnName("ID_type_payment");

            // Interest and Amount carry no precision setting in this block.
            entity.Property(e => e.Interest).HasColumnName("interest");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // Quota rows belong to a payment type and are deleted with it.
            entity.HasOne(d => d.IdTypePaymentNavigation).WithMany(p => p.PaymentQuota)
                .HasForeignKey(d => d.IdTypePayment)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<PermisionRole>(entity =>
        {
            entity.HasKey(e => e.IdPermissionRole);

            entity.ToTable("permision_role");

            entity.HasIndex(e => e.IdPermission);

            entity.HasIndex(e => e.IdRole);

            entity.Property(e => e.IdPermissionRole).HasColumnName("ID_permission_role");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdPermission).HasColumnName("ID_permission");

            entity.Property(e => e.IdRole).HasColumnName("ID_role");

            // Permission-to-role links disappear with either the permission or the role.
            entity.HasOne(d => d.IdPermissionNavigation).WithMany(p => p.PermisionRoles)
                .HasForeignKey(d => d.IdPermission)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdRoleNavigation).WithMany(p => p.PermisionRoles)
                .HasForeignKey(d => d.IdRole)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<Permission>(entity =>
        {
            entity.HasKey(e => e.IdPermission);

            entity.ToTable("permission");

            entity.HasIndex(e => e.IdCategoryPermission);

            entity.Property(e => e.IdPermission).HasColumnName("ID_permission");

            entity.Property(e => e.ActionDetail).HasColumnName("action_detail");

            entity.Property(e => e.ButtonName).HasColumnName("button_name");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdCategoryPermission).HasColumnName("ID_category_permission");

            entity.Property(e => e.NameDetail).HasColumnName("name_detail");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // Permissions hang under a category permission; deleting one removes its permissions
            // and, through the rule above, their role links.
            entity.HasOne(d => d.IdCategoryPermissionNavigation).WithMany(p => p.Permissions)
                .HasForeignKey(d => d.IdCategoryPermission)
                .OnDelete(DeleteBehavior.Cascade);
        });

        // This block gives Product no business column and no filter; a product relates to a
        // business only through IdCategory.
        modelBuilder.Entity<Product>(entity =>
        {
            entity.HasKey(e => e.IdProduct);

            entity.ToTable("product");

            entity.HasIndex(e => e.IdCategory);

            entity.Property(e => e.IdProduct).HasColumnName("ID_product");

            entity.Property(e => e.Code).HasColumnName("code");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.Description).HasColumnName("description");

            entity.Property(e => e.IdCategory).HasColumnName("ID_category");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // Deleting a category deletes its products, and a product delete reaches its inventory
            // rows, movements and status-prices, which in turn remove bill lines, combo lines and
            // inventory rows using those prices, unless a NoAction or ClientSetNull reference such
            // as a web product makes the database reject it.
            entity.HasOne(d => d.IdCategoryNavigation).WithMany(p => p.Products)
                .HasForeignKey(d => d.IdCategory)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<ProductStatus>(entity =>
        {
            entity.HasKey(e => e.IdProductStatus);

            entity.ToTable("product_status");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdProductStatus).HasColumnName("ID_product_status");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany(p => p.ProductStatuses)
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.Cascade);

            // Status names are kept per business and follow the business filter.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<ProductStatusPrice>(entity =>
        {
            entity.HasKey(e => e.IdProductStatusPrice);

            entity.ToTable("product_status_price");

            entity.HasIndex(e => e.IdProduct);

            entity.HasIndex(e => e.IdProductStatus);

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdProduct).HasColumnName("ID_product");

            entity.Property(e => e.IdProductStatus).HasColumnName("ID_product_status");

            // MinimunPrice and Price keep two decimals each; the pair belongs to one product in
            // one status.
            entity.Property(e => e.MinimunPrice).HasPrecision(18, 2).HasColumnName("minimun_price");

            entity.Property(e => e.Price).HasPrecision(18, 2).HasColumnName("price");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // A status-price goes when either its product or its status is deleted.
            entity.HasOne(d => d.IdProductNavigation).WithMany(p => p.ProductStatusPrices)
                .HasForeignKey(d => d.IdProduct)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasOne(d => d.IdProductStatusNavigation).WithMany(p => p.ProductStatusPrices)
                .HasForeignKey(d => d.IdProductStatus)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<Repair>(entity =>
        {
            entity.HasKey(e => e.IdRepair);

            entity.ToTable("repair");

            entity.HasIndex(e => e.IdBranchOffice);

            entity.HasIndex(e => e.IdEncBill);

            entity.HasIndex(e => e.IdProductStatusPrice);

            entity.Property(e => e.IdRepair).HasColumnName("id_repair");

            entity.Property(e => e.Amount).HasPrecision(18, 2).HasColumnName("amount");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.Detail).HasColumnName("detail");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.IdEncBill).HasColumnName("ID_enc_bill");

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            entity.Property(e => e.IdUser).HasColumnName("ID_user");

            // Same client-side rule as for request details: deleting a branch office that still
            // has repairs is rejected by the database unless EF has those repairs tracked and
            // clears IdBranchOffice first.
            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.Repairs)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.ClientSetNull);

            // SetNull runs in the database: deleting a bill, including one removed by a
            // branch-office cascade, keeps its repairs and clears their ID_enc_bill.
            entity.HasOne(d => d.IdEncBillNavigation).WithMany(p => p.Repairs)
                .HasForeignKey(d => d.IdEncBill)
                .OnDelete(DeleteBehavior.SetNull);

            entity.HasOne(d => d.IdProductStatusPriceNavigation).WithMany(p => p.Repairs)
                .HasForeignKey(d => d.IdProductStatusPrice)
                .OnDelete(DeleteBehavior.ClientSetNull);
        });

        modelBuilder.Entity<Role>(entity =>
        {
            entity.HasKey(e => e.IdRole);

            entity.ToTable("role");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdRole).HasColumnName("ID_role");

            entity.Property(e => e.DeleteSales).HasColumnName("delete_sales");

            entity.Property(e => e.Description).HasColumnName("description");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.Name).IsRequired(false).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.ViewInventoryBranch).HasColumnName("view_inventory_branch");

            entity.Property(e => e.ViewSalesBranch).HasColumnName("view_sales_branch");

            entity.Property(e => e.ViewInvestedValue).HasColumnName("view_invested_value");

            // Roles go with their business, and the permission-link cascades above then remove
            // their links.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany(p => p.Roles)
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.Cascade);

            // The filter keeps each business's roles apart; the role link tables carry no filter
            // of their own.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<SmallBox>(entity =>
        {
            entity.HasKey(e => e.IdSmallBox);

            entity.ToTable("small_box");

            entity.HasIndex(e => e.IdBranchOffice);

            entity.Property(e => e.IdSmallBox).HasColumnName("id_small_box");

            entity.Property(e => e.Amont).HasPrecision(18, 2).HasColumnName("amont");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBranchOffice).HasColumnName("ID_branch_office");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // A branch-office delete removes its small boxes, and each small box removes its
            // history entries.
            entity.HasOne(d => d.IdBranchOfficeNavigation).WithMany(p => p.SmallBoxes)
                .HasForeignKey(d => d.IdBranchOffice)
                .OnDelete(DeleteBehavior.Cascade);
        });

        // Movement types, like permission types and small-box types below, have no business column
        // or filter, so every business uses the same rows.
        modelBuilder.Entity<TypeMovementInventory>(entity =>
        {
            entity.HasKey(e => e.IdTypeMovementInventory);

            entity.ToTable("type_movement_inventory");

            entity.Property(e => e.IdTypeMovementInventory).HasColumnName("ID_type_movement_inventory");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");
        });

        modelBuilder.Entity<TypePayment>(entity =>
        {
            entity.HasKey(e => e.IdTypePayment);

            entity.ToTable("type_payment");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdTypePayment).HasColumnName("ID_type_payment");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.Description).HasColumnName("description");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IsEfectivo).HasColumnName("is_efectivo");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.Quotas).HasColumnName("quotas");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany(p => p.TypePayments)
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.Cascade);

            // Payment types are per business; their quota rows and payment detail rows are reached
            // through them and carry no filter of their own.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<TypePermission>(entity =>
        {
            entity.HasKey(e => e.IdTypePermission);

            entity.ToTable("type_permission");

            entity.Property(e => e.IdTypePermission).HasColumnName("ID_type_permission");

            entity.Property(e => e.Descrption).HasColumnName("descrption");

            entity.Property(e => e.Name).HasColumnName("name");

            entity.Property(e => e.State).HasColumnName("state");
        });

        modelBuilder.Entity<TypeSmallBox>(entity =>
        {
            entity.HasKey(e => e.IdTypeSmallBox);

            entity.ToTable("type_small_box");

            entity.Property(e => e.IdTypeSmallBox).HasColumnName("id_type_small_box");

            entity.Property(e => e.Description).HasColumnName("description");

            entity.Property(e => e.State).HasColumnName("state");

            entity.Property(e => e.Type).HasColumnName("type");
        });

        modelBuilder.Entity<WebAuditLog>(entity =>
        {
            entity.HasKey(e => e.IdWebAuditLog);

            entity.ToTable("web_audit_log");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdWebAuditLog).HasColumnName("ID_web_audit_log");

            entity.Property(e => e.Action).HasColumnName("action");

            // ChangesJson has no length limit, unlike EntityName and EntityType, which are capped
            // at 300 and 60 characters.
            entity.Property(e => e.ChangesJson).HasColumnName("changes_json");

            entity.Property(e => e.EntityId).HasColumnName("entity_id");

            entity.Property(e => e.EntityName).HasMaxLength(300).HasColumnName("entity_name");

            entity.Property(e => e.EntityType).HasMaxLength(60).HasColumnName("entity_type");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.Timestamp).HasColumnName("timestamp");

            entity.Property(e => e.UserId).HasColumnName("ID_user");

            // WithMany() without an argument means Business has no collection back to these rows.
            // NoAction gives the database constraint no action, so a business delete that reaches
            // the database while audit rows still reference it is rejected; the core tables above
            // cascade instead.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            // Audit entries of one business stay hidden from non-admin users of another, while a
            // SysAdmin sees the whole trail.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebBadge>(entity =>
        {
            entity.HasKey(e => e.IdWebBadge);

            entity.ToTable("web_badge");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdWebBadge).HasColumnName("ID_web_badge");

            // ColorHex and TextColorHex allow 9 characters, enough for a # followed by eight hex
            // digits, such as #1A2B3CFF.
            entity.Property(e => e.ColorHex).HasMaxLength(9).HasColumnName("color_hex");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.CreatedBy).HasColumnName("created_by");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IsActive).HasColumnName("is_active");

            entity.Property(e => e.Name).HasMaxLength(60).HasColumnName("name");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.TextColorHex).HasMaxLength(9).HasColumnName("text_color_hex");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.UpdatedBy).HasColumnName("updated_by");

            // Badges do not cascade from businesses either, and web products refer to badges with
            // NoAction too, so the database rejects deleting a badge still in use.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebBrand>(entity =>
        {
            entity.HasKey(e => e.IdWebBrand);

            entity.ToTable("web_brand");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdWebBrand).HasColumnName("ID_web_brand");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IsActive).HasColumnName("is_active");

            entity.Property(e => e.LinkUrl).HasMaxLength(300).HasColumnName("link_url");

            entity.Property(e => e.LogoPath).HasMaxLength(500).HasColumnName("logo_path");

            entity.Property(e => e.Name).HasMaxLength(120).HasColumnName("name");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            // Brands carry their own IsActive and SortOrder columns and follow the business filter
            // like the other web tables.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebCategory>(entity =>
        {
            entity.HasKey(e => e.IdWebCategory);

            entity.ToTable("web_category");

            // IdCategory ties a web category to one core category; the create handler rejects web
            // products whose core product lies outside it.
            entity.HasIndex(e => e.IdCategory);

            // Slugs are unique per business: two businesses may both use a slug such as offers,
            // but a second web category with it in the same business is rejected by the database.
            entity.HasIndex(e => new { e.IdBussines, e.Slug }).IsUnique();

            entity.Property(e => e.IdWebCategory).HasColumnName("ID_web_category");

            entity.Property(e => e.ColorHex).HasMaxLength(9).HasColumnName("color_hex");

            entity.Property(e => e.CoverImagePath).HasMaxLength(500).HasColumnName("cover_image_path");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.CreatedBy).HasColumnName("created_by");

            entity.Property(e => e.HeroImageAlt).HasMaxLength(300).HasColumnName("hero_image_alt");

            entity.Property(e => e.HeroImagePath).HasMaxLength(500).HasColumnName("hero_image_path");

            entity.Property(e => e.IconKey).HasMaxLength(60).HasColumnName("icon_key");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IdCategory).HasColumnName("ID_category");

            entity.Property(e => e.IsActive).HasColumnName("is_active");

            entity.Property(e => e.IsPublished).HasColumnName("is_published");

            entity.Property(e => e.LongDescription).HasColumnName("long_description");

            // Meta description and title are capped at 170 and 70 characters, the same limits used
            // for pages and web products below.
            entity.Property(e => e.MetaDescription).HasMaxLength(170).HasColumnName("meta_description");

            entity.Property(e => e.MetaTitle).HasMaxLength(70).HasColumnName("meta_title");

            entity.Property(e => e.Name).HasMaxLength(200).HasColumnName("name");

            entity.Property(e => e.ShortDescription).HasMaxLength(300).HasColumnName("short_description");

            entity.Property(e => e.Slogan).HasMaxLength(120).HasColumnName("slogan");

            // Category slugs allow 200 characters, web product slugs 300.
            entity.Property(e => e.Slug).HasMaxLength(200).HasColumnName("slug");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.UpdatedBy).HasColumnName("updated_by");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            // The database rejects deleting a core category while a web category still points at
            // it, even though that category's products would cascade.
            entity.HasOne(d => d.IdCategoryNavigation).WithMany()
                .HasForeignKey(d => d.IdCategory)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebFourOhFourLog>(entity =>
        {
            entity.HasKey(e => e.IdWebFourOhFourLog);

            entity.ToTable("web_404_log");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdWebFourOhFourLog).HasColumnName("ID_web_404_log");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            // Path, Referer and UserAgent are each capped at 500 characters.
            entity.Property(e => e.Path).HasMaxLength(500).HasColumnName("path");

            entity.Property(e => e.Referer).HasMaxLength(500).HasColumnName("referer");

            entity.Property(e => e.Timestamp).HasColumnName("timestamp");

            entity.Property(e => e.UserAgent).HasMaxLength(500).HasColumnName("user_agent");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            // Not-found hits are recorded per business and filtered like the rest of the web
            // tables.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebHomeConfig>(entity =>
        {
            // The business id is the key, so each business has at most one home configuration, and
            // the same column is the foreign key to business.
            entity.HasKey(e => e.IdBussines);

            entity.ToTable("web_home_config");

            // The deal banner points at one web product, and this index serves lookups by that
            // product id.
            entity.HasIndex(e => e.DealBannerWebProductId);

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.BrandsEnabled).HasColumnName("brands_enabled");

            entity.Property(e => e.BrandsTitle).HasMaxLength(120).HasColumnName("brands_title");

            entity.Property(e => e.DealBannerDescription).HasMaxLength(500).HasColumnName("deal_banner_description");

            entity.Property(e => e.DealBannerEyebrow).HasMaxLength(120).HasColumnName("deal_banner_eyebrow");

            entity.Property(e => e.DealBannerWebProductId).HasColumnName("deal_banner_web_product_id");

            entity.Property(e => e.HeroBackgroundImagePath).HasMaxLength(500).HasColumnName("hero_background_image_path");

            entity.Property(e => e.HeroCtaLabel).HasMaxLength(60).HasColumnName("hero_cta_label");

            entity.Property(e => e.HeroCtaUrl).HasMaxLength(300).HasColumnName("hero_cta_url");

            entity.Property(e => e.HeroDescription).HasMaxLength(500).HasColumnName("hero_description");

            entity.Property(e => e.HeroEyebrow).HasMaxLength(120).HasColumnName("hero_eyebrow");

            entity.Property(e => e.HeroIconKey).HasMaxLength(60).HasColumnName("hero_icon_key");

            entity.Property(e => e.HeroTitle).HasMaxLength(200).HasColumnName("hero_title");

            // StatBoxes has no length limit in this mapping.
            entity.Property(e => e.StatBoxes).HasColumnName("stat_boxes");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.UpdatedBy).HasColumnName("updated_by");

            // While a web product is the deal banner, the database rejects deleting it.
            entity.HasOne(d => d.DealBannerWebProduct).WithMany()
                .HasForeignKey(d => d.DealBannerWebProductId)
                .OnDelete(DeleteBehavior.NoAction);

            // Unlike the other web tables, the home configuration is deleted together with its
            // business.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebHomeSlide>(entity =>
        {
            entity.HasKey(e => e.IdWebHomeSlide);

            entity.ToTable("web_home_slide");

            entity.HasIndex(e => e.IdBussines);

            entity.Property(e => e.IdWebHomeSlide).HasColumnName("ID_web_home_slide");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.CtaLabel).HasMaxLength(80).HasColumnName("cta_label");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            // ImagePath and LinkUrl each allow 500 characters.
            entity.Property(e => e.ImagePath).HasMaxLength(500).HasColumnName("image_path");

            entity.Property(e => e.IsActive).HasColumnName("is_active");

            entity.Property(e => e.LinkUrl).HasMaxLength(500).HasColumnName("link_url");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.Subtitle).HasMaxLength(300).HasColumnName("subtitle");

            entity.Property(e => e.Title).HasMaxLength(200).HasColumnName("title");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // WebProductId is mapped to ID_web_product as a plain column; no relationship is
            // configured for it in this block.
            entity.Property(e => e.WebProductId).HasColumnName("ID_web_product");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebPage>(entity =>
        {
            entity.HasKey(e => e.IdWebPage);

            entity.ToTable("web_page");

            // Page slugs are unique per business, the same rule as for web categories and web
            // products.
            entity.HasIndex(e => new { e.IdBussines, e.Slug }).IsUnique();

            entity.Property(e => e.IdWebPage).HasColumnName("ID_web_page");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.CreatedBy).HasColumnName("created_by");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IsPublished).HasColumnName("is_published");

            entity.Property(e => e.LongDescription).HasColumnName("long_description");

            entity.Property(e => e.MetaDescription).HasMaxLength(170).HasColumnName("meta_description");

            entity.Property(e => e.MetaTitle).HasMaxLength(70).HasColumnName("meta_title");

            entity.Property(e => e.PageType).HasColumnName("page_type");

            entity.Property(e => e.ShowInFooter).HasColumnName("show_in_footer");

            entity.Property(e => e.Slug).HasMaxLength(200).HasColumnName("slug");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.Title).HasMaxLength(200).HasColumnName("title");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.UpdatedBy).HasColumnName("updated_by");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            // A non-admin user asking for pages of another business gets none, since EF adds this
            // filter to whatever Where the caller writes.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebProduct>(entity =>
        {
            entity.HasKey(e => e.IdWebProduct);

            entity.ToTable("web_product");

            entity.HasIndex(e => e.IdProduct);

            entity.HasIndex(e => e.IdProductStatusPrice);

            entity.HasIndex(e => e.IdWebBadge);

            entity.HasIndex(e => e.IdWebCategory);

            // The create handler checks SlugExistsAsync before inserting; this unique index is
            // what still rejects a duplicate slug in the same business if two creates pass that
            // check at the same time.
            entity.HasIndex(e => new { e.IdBussines, e.Slug }).IsUnique();

            entity.Property(e => e.IdWebProduct).HasColumnName("ID_web_product");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.CreatedBy).HasColumnName("created_by");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.IdProduct).HasColumnName("ID_product");

            entity.Property(e => e.IdProductStatusPrice).HasColumnName("ID_product_status_price");

            entity.Property(e => e.IdWebBadge).HasColumnName("ID_web_badge");

            entity.Property(e => e.IdWebCategory).HasColumnName("ID_web_category");

            entity.Property(e => e.IsActive).HasColumnName("is_active");

            entity.Property(e => e.IsFeatured).HasColumnName("is_featured");

            entity.Property(e => e.IsPublished).HasColumnName("is_published");

            entity.Property(e => e.LongDescription).HasColumnName("long_description");

            entity.Property(e => e.MetaDescription).HasMaxLength(170).HasColumnName("meta_description");

            entity.Property(e => e.MetaTitle).HasMaxLength(70).HasColumnName("meta_title");

            entity.Property(e => e.Name).HasMaxLength(300).HasColumnName("name");

            // Offer dates are separate columns; ValidateOffer in the create handler only compares
            // them when both are set.
            entity.Property(e => e.OfferEndDate).HasColumnName("offer_end_date");

            entity.Property(e => e.OfferLabel).HasMaxLength(60).HasColumnName("offer_label");

            // OfferPrice and WebPrice both keep two decimals, so an offer of 99.99 against a web
            // price of 100.00 passes the handler's less-than check and is stored as entered.
            entity.Property(e => e.OfferPrice).HasPrecision(18, 2).HasColumnName("offer_price");

            entity.Property(e => e.OfferStartDate).HasColumnName("offer_start_date");

            entity.Property(e => e.ShortDescription).HasMaxLength(300).HasColumnName("short_description");

            entity.Property(e => e.Slogan).HasMaxLength(120).HasColumnName("slogan");

            entity.Property(e => e.Slug).HasMaxLength(300).HasColumnName("slug");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.UpdatedBy).HasColumnName("updated_by");

            entity.Property(e => e.WebPrice).HasPrecision(18, 2).HasColumnName("web_price");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            // In the database, a core product or status-price referenced by a web product cannot
            // be deleted while that reference exists.
            entity.HasOne(d => d.IdProductNavigation).WithMany()
                .HasForeignKey(d => d.IdProduct)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasOne(d => d.IdProductStatusPriceNavigation).WithMany()
                .HasForeignKey(d => d.IdProductStatusPrice)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasOne(d => d.IdWebBadgeNavigation).WithMany(p => p.WebProducts)
                .HasForeignKey(d => d.IdWebBadge)
                .OnDelete(DeleteBehavior.NoAction);

            // Web products cascade from their web category; media and specs then cascade from the
            // product, while web_product_related rows and a deal-banner reference make the
            // database reject the delete.
            entity.HasOne(d => d.IdWebCategoryNavigation).WithMany(p => p.WebProducts)
                .HasForeignKey(d => d.IdWebCategory)
                .OnDelete(DeleteBehavior.Cascade);

            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebProductMedia>(entity =>
        {
            entity.HasKey(e => e.IdWebProductMedia);

            entity.ToTable("web_product_media");

            entity.HasIndex(e => e.IdWebProduct);

            entity.Property(e => e.IdWebProductMedia).HasColumnName("ID_web_product_media");

            entity.Property(e => e.AltText).HasMaxLength(300).HasColumnName("alt_text");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.FocalX).HasColumnName("focal_x");

            entity.Property(e => e.FocalY).HasColumnName("focal_y");

            entity.Property(e => e.IdWebProduct).HasColumnName("ID_web_product");

            entity.Property(e => e.IsMain).HasColumnName("is_main");

            entity.Property(e => e.MediaPathBase).HasMaxLength(500).HasColumnName("media_path_base");

            entity.Property(e => e.MediaType).HasColumnName("media_type");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.ThumbnailPath).HasMaxLength(500).HasColumnName("thumbnail_path");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            // Media rows go with their web product; only rows are deleted, never files at
            // MediaPathBase or ThumbnailPath.
            entity.HasOne(d => d.IdWebProductNavigation).WithMany(p => p.WebProductMedia)
                .HasForeignKey(d => d.IdWebProduct)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<WebProductRelated>(entity =>
        {
            // The key is the pair of product ids, so a given product appears at most once in
            // another's related list; order is kept in SortOrder, not in the key.
            entity.HasKey(e => new { e.IdWebProduct, e.IdRelatedWebProduct });

            entity.ToTable("web_product_related");

            // The composite key already serves lookups starting with IdWebProduct; this index
            // covers lookups by the related side.
            entity.HasIndex(e => e.IdRelatedWebProduct);

            entity.Property(e => e.IdWebProduct).HasColumnName("ID_web_product");

            entity.Property(e => e.IdRelatedWebProduct).HasColumnName("ID_related_web_product");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            // Both ends point at web_product with NoAction, so a product that appears on either
            // side cannot be deleted in the database until its related rows are removed.
            entity.HasOne(d => d.IdRelatedWebProductNavigation).WithMany()
                .HasForeignKey(d => d.IdRelatedWebProduct)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasOne(d => d.IdWebProductNavigation).WithMany()
                .HasForeignKey(d => d.IdWebProduct)
                .OnDelete(DeleteBehavior.NoAction);
        });

        modelBuilder.Entity<WebProductSpec>(entity =>
        {
            entity.HasKey(e => e.IdWebProductSpec);

            entity.ToTable("web_product_spec");

            entity.HasIndex(e => e.IdWebProduct);

            entity.Property(e => e.IdWebProductSpec).HasColumnName("ID_web_product_spec");

            entity.Property(e => e.GroupName).HasMaxLength(120).HasColumnName("group_name");

            entity.Property(e => e.IdWebProduct).HasColumnName("ID_web_product");

            entity.Property(e => e.Label).HasMaxLength(120).HasColumnName("label");

            entity.Property(e => e.SortOrder).HasColumnName("sort_order");

            entity.Property(e => e.Value).HasMaxLength(500).HasColumnName("value");

            // Specs go with their product; GroupName and Label allow 120 characters, Value 500.
            entity.HasOne(d => d.IdWebProductNavigation).WithMany(p => p.WebProductSpecs)
                .HasForeignKey(d => d.IdWebProduct)
                .OnDelete(DeleteBehavior.Cascade);
        });

        modelBuilder.Entity<WebRedirect>(entity =>
        {
            entity.HasKey(e => e.IdWebRedirect);

            entity.ToTable("web_redirect");

            // The index on business and source slug is not unique, so the database accepts several
            // redirects from one slug within the same business.
            entity.HasIndex(e => new { e.IdBussines, e.FromSlug });

            entity.Property(e => e.IdWebRedirect).HasColumnName("ID_web_redirect");

            entity.Property(e => e.CreateDate).HasColumnName("create_date");

            entity.Property(e => e.FromSlug).HasMaxLength(300).HasColumnName("from_slug");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.RedirectType).HasColumnName("redirect_type");

            entity.Property(e => e.ToSlug).HasMaxLength(300).HasColumnName("to_slug");

            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });

        modelBuilder.Entity<WebSeoSettings>(entity =>
        {
            // Keyed by business id like the home configuration, so each business has at most one
            // SEO row.
            entity.HasKey(e => e.IdBussines);

            entity.ToTable("web_seo_settings");

            entity.Property(e => e.IdBussines).HasColumnName("ID_bussines");

            entity.Property(e => e.CategoryLayout).HasMaxLength(20).HasColumnName("category_layout");

            // DefaultMetaDescription allows 300 characters, more than the 170 of the per-item meta
            // descriptions.
            entity.Property(e => e.DefaultMetaDescription).HasMaxLength(300).HasColumnName("default_meta_description");

            entity.Property(e => e.DefaultOgImagePath).HasMaxLength(500).HasColumnName("default_og_image_path");

            entity.Property(e => e.FacebookUrl).HasMaxLength(300).HasColumnName("facebook_url");

            entity.Property(e => e.InstagramUrl).HasMaxLength(300).HasColumnName("instagram_url");

            entity.Property(e => e.LocalBusinessAddress).HasMaxLength(500).HasColumnName("local_business_address");

            entity.Property(e => e.LocalBusinessHours).HasMaxLength(300).HasColumnName("local_business_hours");

            entity.Property(e => e.LocalBusinessLat).HasMaxLength(30).HasColumnName("local_business_lat");

            entity.Property(e => e.LocalBusinessLng).HasMaxLength(30).HasColumnName("local_business_lng");

            entity.Property(e => e.OffersColorHex).HasMaxLength(9).HasColumnName("offers_color_hex");

            entity.Property(e => e.OffersEyebrow).HasMaxLength(120).HasColumnName("offers_eyebrow");

            entity.Property(e => e.OffersIconKey).HasMaxLength(60).HasColumnName("offers_icon_key");

            entity.Property(e => e.OffersImageMode).HasMaxLength(20).HasColumnName("offers_image_mode");

            entity.Property(e => e.OffersImagePath).HasMaxLength(500).HasColumnName("offers_image_path");

            entity.Property(e => e.OffersSubtitle).HasMaxLength(200).HasColumnName("offers_subtitle");

            entity.Property(e => e.OffersTitle).HasMaxLength(60).HasColumnName("offers_title");

            entity.Property(e => e.OrganizationLogoPath).HasMaxLength(500).HasColumnName("organization_logo_path");

            // RobotsTxtExtraRules has no length limit.
            entity.Property(e => e.RobotsTxtExtraRules).HasColumnName("robots_txt_extra_rules");

            entity.Property(e => e.SiteTitle).HasMaxLength(120).HasColumnName("site_title");

            // SiteTitleSeparator allows up to 10 characters.
            entity.Property(e => e.SiteTitleSeparator).HasMaxLength(10).HasColumnName("site_title_separator");

            entity.Property(e => e.SiteUrl).HasMaxLength(300).HasColumnName("site_url");

            entity.Property(e => e.TwitterUrl).HasMaxLength(300).HasColumnName("twitter_url");

            entity.Property(e => e.UpdateDate).HasColumnName("update_date");

            entity.Property(e => e.UpdatedBy).HasColumnName("updated_by");

            entity.Property(e => e.WhatsappDefaultMessage).HasMaxLength(500).HasColumnName("whatsapp_default_message");

            entity.Property(e => e.WhatsappNumber).HasMaxLength(30).HasColumnName("whatsapp_number");

            entity.Property(e => e.YoutubeUrl).HasMaxLength(300).HasColumnName("youtube_url");

            // Unlike the home configuration, SEO settings are not deleted with their business;
            // with NoAction the database rejects that delete while the row exists.
            entity.HasOne(d => d.IdBussinesNavigation).WithMany()
                .HasForeignKey(d => d.IdBussines)
                .OnDelete(DeleteBehavior.NoAction);

            // A non-admin user can read only the SEO row of their own business.
            entity.HasQueryFilter(e => CurrentBusinessId == null || e.IdBussines == CurrentBusinessId);
        });
    }
}
