/*
 * Registers the data layer in the dependency-injection container. It picks the database provider
 * from configuration and registers AppDbContext with that provider, then exposes the same context
 * as the unit of work. It also adds the storage, image, password, audit and mediator services,
 * plus one scoped repository per domain interface. Because the context and every repository are
 * scoped, all repositories resolved in one scope share one context and one change tracker, so a
 * single save through IUnitOfWork writes the work queued by several repositories together.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;
using SisInventarios.Infrastructure.Data;
using SisInventarios.Infrastructure.Data.Repositories;
using SisInventarios.Infrastructure.Services;

namespace SisInventarios.Infrastructure;

public static class DependencyInjection
{
    public static IServiceCollection AddInfrastructure(this IServiceCollection services, IConfiguration configuration)
    {
        var connectionString = configuration.GetConnectionString("DefaultConnection");
        // When the Database:Provider key is missing the provider defaults to SqlServer. The
        // comparison below ignores case, and any value other than PostgreSQL, including a
        // misspelling, also ends on SQL Server.
        var provider = configuration["Database:Provider"] ?? "SqlServer";
        var postgreSql = provider.Equals("PostgreSQL", StringComparison.OrdinalIgnoreCase);
        // datetime2 guarda la hora tal cual (DateTime.Now): en PostgreSQL, timestamp sin zona.
        if (postgreSql)
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

        services.AddDbContext<AppDbContext>(options =>
        {
            if (postgreSql)
                options.UseNpgsql(connectionString);
            else
                options.UseSqlServer(connectionString);
        });
        // The factory returns the scoped AppDbContext instead of a new object, so a save through
        // IUnitOfWork commits what repositories in the same scope only added to the tracker.
        services.AddScoped<IUnitOfWork>(sp => sp.GetRequiredService<AppDbContext>());

        services.AddSingleton<IScopedMediator, ScopedMediator>();

        // Binds the Wasabi configuration section to WasabiOptions, so the singleton storage
        // service registered below can read those settings through the options system.
        services.Configure<WasabiOptions>(configuration.GetSection("Wasabi"));
        services.AddSingleton<IMediaStorageService, WasabiMediaStorageService>();
        services.AddScoped<IImageProcessingService, SkiaImageProcessingService>();
        services.AddScoped<IPasswordEncryptor, LegacyPasswordEncryptorAdapter>();
        services.AddScoped<IWebAuditService, WebAuditService>();

        // Repositorios (uno por línea; los que faltan se agregan acá)
        services.AddScoped<IWebCategoryRepository, WebCategoryRepository>();
        services.AddScoped<IWebSeoSettingsRepository, WebSeoSettingsRepository>();
        services.AddScoped<IUserRepository, UserRepository>();
        services.AddScoped<IPermissionRepository, PermissionRepository>();
        services.AddScoped<IPublicCatalogRepository, PublicCatalogRepository>();
        services.AddScoped<ICategoryRepository, CategoryRepository>();
        services.AddScoped<IProductStatusRepository, ProductStatusRepository>();
        services.AddScoped<IProductRepository, ProductRepository>();
        services.AddScoped<IComboRepository, ComboRepository>();
        services.AddScoped<IPaymentMethodRepository, PaymentMethodRepository>();
        services.AddScoped<IWebProductRepository, WebProductRepository>();
        services.AddScoped<IWebBadgeRepository, WebBadgeRepository>();
        services.AddScoped<IRoleRepository, RoleRepository>();
        services.AddScoped<IScreenRepository, ScreenRepository>();
        services.AddScoped<IPermissionCrudRepository, PermissionCrudRepository>();
        services.AddScoped<IWebHomeRepository, WebHomeRepository>();
        services.AddScoped<IWebPageRepository, WebPageRepository>();
        services.AddScoped<IWeb404LogRepository, Web404LogRepository>();
        services.AddScoped<IInventoryRepository, InventoryRepository>();
        services.AddScoped<IReportRepository, ReportRepository>();
        services.AddScoped<ISaleRepository, SaleRepository>();
        services.AddScoped<IBusinessRepository, BusinessRepository>();
        services.AddScoped<IBranchOfficeRepository, BranchOfficeRepository>();
        services.AddScoped<ISmallBoxRepository, SmallBoxRepository>();
        services.AddScoped<ITypeSmallBoxRepository, TypeSmallBoxRepository>();
        services.AddScoped<ISmallBoxHistoryReader, SmallBoxHistoryReader>();
        services.AddScoped<IDepartmentRepository, DepartmentRepository>();
        services.AddScoped<IRequestRepository, RequestRepository>();

        // Returns the same collection so registration calls can be chained.
        return services;
    }
}
