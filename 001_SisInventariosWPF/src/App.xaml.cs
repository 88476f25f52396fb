/*
 * Start of the client. Main runs Velopack's startup hook first (it may apply an update and exit), then builds a
 * Generic Host over appsettings.json beside the executable, registers the services, view models and windows, and
 * runs the WPF application, which applies the initial (dark) theme and shows the login window.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using SisInventarios.Application.Common;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.WPF.Converters;
using SisInventarios.WPF.Services;
using SisInventarios.WPF.ViewModels.Auth;
using SisInventarios.WPF.ViewModels.WebPortal;
using SisInventarios.WPF.Views.Auth;
using Velopack;
using Wpf.Ui;
using Wpf.Ui.Appearance;

namespace SisInventarios.WPF;

public partial class App : System.Windows.Application
{
    private readonly IServiceProvider _services;

    private App(IServiceProvider services) => _services = services;

    [STAThread]
    public static void Main(string[] args)
    {
        VelopackApp.Build().Run();

        var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory,
        });
        ConfigureServices(builder.Services, builder.Configuration);

        using var host = builder.Build();
        host.Start();

        MediaThumbConverter.ApiBase = builder.Configuration["Api:BaseUrl"]?.TrimEnd('/') ?? "";

        var app = new App(host.Services);
        app.InitializeComponent();
        app.Run();

        host.StopAsync().GetAwaiter().GetResult();
    }

    private static void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        // One HttpClient and one mediator for the whole session: the mediator keeps the token of the login.
        services.AddSingleton(new HttpClient { BaseAddress = new Uri(configuration["Api:BaseUrl"]!) });
        services.AddSingleton<IScopedMediator, HttpScopedMediator>();
        services.AddSingleton<ICurrentUserService, CurrentUserService>();
        services.AddSingleton<IUpdateService, VelopackUpdateService>();
        // One snackbar service per login: LoginWindow resolves each MainWindow, its view models and screens in a scope of
        // their own, so messages reach the presenter of the window that is open.
        services.AddScoped<ISnackbarService, SnackbarService>();
        services.AddSingleton<IThemeService, ThemeService>();

        // Windows and view models are transient: they are resolved again after each logout and login.
        services.AddTransient<LoginWindow>();
        services.AddTransient<LoginViewModel>();
        services.AddTransient<MainWindow>();
        services.AddTransient<ViewModels.Home.MainViewModel>();
        // Screens of companies, catalog, inventory, petty cash and branch offices.
        services.AddTransient<ViewModels.Companies.BusinessListViewModel>();
        services.AddTransient<ViewModels.Categories.CategoryListViewModel>();
        services.AddTransient<ViewModels.ProductStatuses.ProductStatusListViewModel>();
        services.AddTransient<ViewModels.PaymentMethods.PaymentMethodListViewModel>();
        services.AddTransient<ViewModels.Products.ProductListViewModel>();
        services.AddTransient<ViewModels.Combos.ComboListViewModel>();
        services.AddTransient<ViewModels.SmallBox.SmallBoxPageViewModel>();
        services.AddTransient<ViewModels.Inventory.InventoryListViewModel>();
        services.AddTransient<ViewModels.Movements.MovementHistoryListViewModel>();
        services.AddTransient<ViewModels.Reports.InventoryReportViewModel>();
        services.AddTransient<ViewModels.BranchOffices.BranchOfficeListViewModel>();
        // Sales screens: sale, today's sales, daily report.
        services.AddTransient<ViewModels.Sales.SaleViewModel>();
        services.AddTransient<ViewModels.Sales.TodaySalesViewModel>();
        services.AddTransient<ViewModels.Reports.DailyReportViewModel>();
        services.AddTransient<WebCategoryListViewModel>();
        services.AddTransient<WebProductListViewModel>();
        services.AddTransient<WebHomeFormViewModel>();
        services.AddTransient<WebSeoFormViewModel>();
        services.AddTransient<ViewModels.Screens.ScreenListViewModel>();
        services.AddTransient<ViewModels.Permissions.PermissionListViewModel>();
        services.AddTransient<ViewModels.WebPortal.WebBadgeListViewModel>();
        services.AddTransient<ViewModels.WebPortal.WebAuditListViewModel>();
        services.AddTransient<ViewModels.WebPortal.WebPageListViewModel>();
        services.AddTransient<ViewModels.WebPortal.Web404ListViewModel>();
        // Requests (transient: the shell resolves two, one per IsAdminMode), prices, users, roles.
        services.AddTransient<ViewModels.Requests.RequestListViewModel>();
        services.AddTransient<ViewModels.PriceConfig.PriceConfigViewModel>();
        services.AddTransient<ViewModels.Users.UserListViewModel>();
        services.AddTransient<ViewModels.Roles.RoleListViewModel>();
    }

    protected override void OnStartup(System.Windows.StartupEventArgs e)
    {
        base.OnStartup(e);
        _services.GetRequiredService<IThemeService>().SetTheme(ApplicationTheme.Dark);
        _services.GetRequiredService<LoginWindow>().Show();
    }
}
