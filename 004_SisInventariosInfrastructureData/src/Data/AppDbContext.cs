using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data;

public partial class AppDbContext : DbContext, IUnitOfWork
{
    public AppDbContext(DbContextOptions<AppDbContext> options)
        : base(options)
    {
    }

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

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.HasDefaultSchema("Us3r_1nv3ntory");
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(AppDbContext).Assembly);
    }
}
