/*
 * Drives the main window by filtering a fixed module table down to what the current user may open,
 * grouping the remaining modules into sidebar sections, and switching a single CurrentView between
 * screen instances built once in the constructor. NavigateAsync is the only path between screens:
 * unsaved price edits can block it, and otherwise it sets the header key, picks the view, lets
 * that view's model react and refreshes the pending request counts. After construction,
 * StartBackgroundTasks must be called to load the company logo and banner and to start a 30-second
 * poll of pending requests. That poll feeds the banner, the live snackbars and the taskbar badge.
 * Theme switching and logout complete the commands, and the current user service is the shared
 * source for every permission decision.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using SisInventarios.Application.Common.Interfaces;
using MediatR;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Companies.GetBusinessById;
using SisInventarios.WPF.Models;
using SisInventarios.WPF.ViewModels.BranchOffices;
using SisInventarios.WPF.ViewModels.Categories;
using SisInventarios.WPF.ViewModels.Combos;
using SisInventarios.WPF.ViewModels.Companies;
using SisInventarios.WPF.ViewModels.Inventory;
using SisInventarios.WPF.ViewModels.Movements;
using SisInventarios.WPF.ViewModels.PaymentMethods;
using SisInventarios.WPF.ViewModels.Permissions;
using SisInventarios.WPF.ViewModels.PriceConfig;
using SisInventarios.WPF.ViewModels.ProductStatuses;
using SisInventarios.WPF.ViewModels.Products;
using SisInventarios.WPF.ViewModels.Reports;
using SisInventarios.WPF.ViewModels.Sales;
using SisInventarios.WPF.ViewModels.Requests;
using SisInventarios.WPF.ViewModels.Roles;
using SisInventarios.WPF.ViewModels.Screens;
using SisInventarios.WPF.ViewModels.SmallBox;
using SisInventarios.WPF.ViewModels.WebPortal;
using SisInventarios.WPF.ViewModels.Users;
using SisInventarios.WPF.Services;
using SisInventarios.WPF.Views.Auth;
using SisInventarios.WPF.Views.BranchOffices;
using SisInventarios.WPF.Views.Categories;
using SisInventarios.WPF.Views.Combos;
using SisInventarios.WPF.Views.Companies;
using SisInventarios.WPF.Views.Home;
using SisInventarios.WPF.Views.Inventory;
using SisInventarios.WPF.Views.Movements;
using SisInventarios.WPF.Views.PaymentMethods;
using SisInventarios.WPF.Views.Permissions;
using SisInventarios.WPF.Views.PriceConfig;
using SisInventarios.WPF.Views.ProductStatuses;
using SisInventarios.WPF.Views.Products;
using SisInventarios.WPF.Views.Reports;
using SisInventarios.WPF.Views.Sales;
using SisInventarios.WPF.Views.Requests;
using SisInventarios.WPF.Views.Roles;
using SisInventarios.WPF.Views.Screens;
using SisInventarios.WPF.Views.SmallBox;
using SisInventarios.WPF.Views.WebPortal;
using SisInventarios.WPF.Views.Users;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Wpf.Ui;
using Wpf.Ui.Appearance;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Home;

public partial class MainViewModel : ObservableObject
{
    /// <summary>
    /// Static table shared by all instances; Where keeps its order, so the order here is the order
    /// within each sidebar section. A module is visible when the user has any one of its listed
    /// screen names, so SalesReport and Roles each open from either of two names, and WebAudit and
    /// Web404 list the same name and appear or vanish together. Section strings must match the
    /// literals used in the constructor exactly; Inventory is filed under Configuración, so it
    /// lands in ConfigModules and not InventoryModules.
    /// </summary>
    private static readonly IReadOnlyList<DashboardModule> AllModules =
    [
        new DashboardModule("Sales", "Registro de Ventas", "Registrar una venta",
            "#107C10", SymbolRegular.ShoppingBag24, ["barButtonItem19"], Section: "Ventas"),
        new DashboardModule("SalesReport", "Reportes de Ventas", "Diario y mensual",
            "#038387", SymbolRegular.ClipboardTextLtr24, ["barButtonItem20", "barButtonItem56"],
            Section: "Ventas"),
        new DashboardModule("Inventory", "Inventarios Individuales", "Stock y productos",
            "#0067C0", SymbolRegular.Box24, ["barButtonItem6"], Section: "Configuración"),
        new DashboardModule("InventoryMovements", "Reporte de Movimiento de Inventario", "Entradas y salidas",
            "#7719AA", SymbolRegular.History24, ["barButtonItem15"], Section: "Inventario"),
        new DashboardModule("InventoryReport", "Existencias Generales de Inventario", "Stock por sucursal",
            "#2E86AB", SymbolRegular.TableSimple24, ["barButtonItem13"], Section: "Inventario"),
        new DashboardModule("Requests", "Mis Solicitudes",
            "Crear y recibir pedidos",
            "#CA5010", SymbolRegular.MailMultiple24,
            ["btn_solicitudes", "barButtonItem5"],
            Section: "Solicitudes"),
        new DashboardModule("ManageRequests", "Administrar Solicitudes",
            "Asignar y enviar",
            "#6C3483", SymbolRegular.MailInboxArrowRight24,
            ["btn_administrar_solicitudes"],
            Section: "Solicitudes"),
        new DashboardModule("SmallBox", "Caja Chica", "Ingresos y egresos",
            "#B1380B", SymbolRegular.MoneyHand24, ["barButtonItem18"],
            Section: "Solicitudes"),
        new DashboardModule("Products", "Productos", "Catálogo de productos",
            "#525252", SymbolRegular.Cube24, ["barButtonItem2"], Section: "Configuración"),
        new DashboardModule("Combos", "Configuracion de Combos", "Paquetes de productos",
            "#8E44AD", SymbolRegular.AppsAddIn24, ["button_combos"],
            Section: "Configuración"),
        new DashboardModule("Categories", "Categorias", "Grupos de productos",
            "#525252", SymbolRegular.Tag24, ["barButtonItem1"],
            Section: "Configuración"),
        new DashboardModule("ProductStatuses", "Estado Producto", "Estados de los productos",
            "#525252", SymbolRegular.Star24, ["barButtonItem8"],
            Section: "Configuración"),
        new DashboardModule("PaymentMethods", "Formas de Pago", "Medios de cobro y cuotas",
            "#B1380B", SymbolRegular.Payment24, ["barButtonItem17"],
            Section: "Configuración"),
        new DashboardModule("PriceConfig", "Precios Generales", "Edición masiva de precios",
            "#D4A017", SymbolRegular.MoneySettings24, ["barButtonItem16"],
            Section: "Configuración"),
        new DashboardModule("BranchOffices", "Sucursales", "Gestión de sucursales",
            "#17A589", SymbolRegular.BuildingShop24, ["barButtonItem4"],
            Section: "Configuración"),
        new DashboardModule("Users", "Usuarios", "Gestionar accesos",
            "#003966", SymbolRegular.People24, ["barButtonItem7"],
            Section: "Configuración"),
        new DashboardModule("Roles", "Roles de Usuario", "Roles y permisos de acceso",
            "#4A235A", SymbolRegular.PersonPasskey24, ["barButtonItem9", "barButtonItem10"],
            Section: "Configuración"),
        new DashboardModule("WebCategories", "Categorías Web", "Categorías del portal público",
            "#0078D4", SymbolRegular.Folder24, ["web_categorias"],
            Section: "Portal Web"),
        new DashboardModule("WebProducts", "Productos Web", "Productos publicados en el portal",
            "#0078D4", SymbolRegular.Cube24, ["web_productos"],
            Section: "Portal Web"),
        new DashboardModule("WebBadges", "Etiquetas Web", "Badges del portal (NUEVO, OFERTA…)",
            "#0078D4", SymbolRegular.Tag24, ["web_badges"],
            Section: "Portal Web"),
        new DashboardModule("WebAudit", "Auditoría Web", "Historial de cambios del portal",
            "#0078D4", SymbolRegular.DocumentSearch24, ["web_auditoria"],
            Section: "Portal Web"),
        new DashboardModule("WebHome", "Home del Portal", "Hero, estadísticas y marcas",
            "#0078D4", SymbolRegular.Home24, ["web_home"],
            Section: "Portal Web"),
        new DashboardModule("WebPages", "Páginas Web", "Sobre nosotros, Términos, Privacidad, FAQ",
            "#0078D4", SymbolRegular.DocumentText24, ["web_paginas"],
            Section: "Portal Web"),
        new DashboardModule("WebSeo", "SEO del Portal", "Buscadores, contacto y redes (admin)",
            "#0078D4", SymbolRegular.Globe24, ["web_seo"],
            Section: "Portal Web"),
        new DashboardModule("Web404", "URLs Rotas", "Enlaces no encontrados en el portal",
            "#0078D4", SymbolRegular.LinkDismiss24, ["web_auditoria"],
            Section: "Portal Web"),
        new DashboardModule("Companies", "Empresas", "Gestión de empresas",
            "#1B6CA8", SymbolRegular.Building24, ["barButtonItem3"], RequiresSysAdmin: true,
            Section: "Administración"),
        new DashboardModule("Screens", "Pantallas", "Permisos y accesos",
            "#6C3483", SymbolRegular.Desktop24, ["barButtonItem12"], RequiresSysAdmin: true,
            Section: "Administración"),
        new DashboardModule("Permissions", "Botones", "Acciones por pantalla",
            "#2E86AB", SymbolRegular.Key24, ["barButtonItem11"], RequiresSysAdmin: true,
            Section: "Administración")
    ];

    private readonly ICurrentUserService _currentUser;
    private readonly IThemeService _themeService;
    private readonly IServiceProvider _serviceProvider;
    private readonly IScopedMediator _mediator;
    private readonly IUpdateService _updateService;
    private readonly ISnackbarService _snackbarService;
    /// <summary>
    /// Created only in StartBackgroundTasks, so it stays null until that call, and each call
    /// creates a new timer.
    /// </summary>
    private System.Windows.Threading.DispatcherTimer? _pendingTimer;

    /// <summary>
    /// One instance per screen, created in the constructor and reused on every visit, so a screen
    /// keeps its controls and state between navigations.
    /// </summary>
    private readonly HomeView _homeView;
    private readonly BusinessListView _businessListView;
    private readonly BranchOfficeListView _branchOfficeListView;
    private readonly ScreenListView _screenListView;
    private readonly PermissionListView _permissionListView;
    private readonly RoleListView _roleListView;
    private readonly UserListView _userListView;
    private readonly CategoryListView _categoryListView;
    private readonly ProductStatusListView _productStatusListView;
    private readonly PaymentMethodListView _paymentMethodListView;
    private readonly ProductListView _productListView;
    private readonly ComboListView _comboListView;
    private readonly SmallBoxPageView _smallBoxPageView;
    private readonly InventoryListView _inventoryListView;
    private readonly MovementHistoryListView _movementHistoryListView;
    private readonly SaleView _saleView;
    private readonly RequestListView _requestListView;
    private readonly RequestListView _manageRequestListView;
    private readonly DailyReportView _dailyReportView;
    private readonly InventoryReportView _inventoryReportView;
    private readonly PriceConfigView _priceConfigView;
    private readonly TodaySalesView _todaySalesView;
    private readonly WebCategoryListView _webCategoryListView;
    private readonly WebProductListView _webProductListView;
    private readonly WebBadgeListView _webBadgeListView;
    private readonly WebAuditListView _webAuditListView;
    private readonly WebSeoView _webSeoView;
    private readonly WebHomeView _webHomeView;
    private readonly WebPageListView _webPageListView;
    private readonly Web404ListView _web404ListView;

    /// <summary>
    /// Starts true, so the first ToggleTheme applies the light theme.
    /// </summary>
    [ObservableProperty] private bool _isDarkTheme = true;

    /// <summary>
    /// Drives the header text; the two notifications refresh CurrentModuleTitle and
    /// CurrentModuleSubtitle whenever navigation changes the key.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(CurrentModuleTitle)), NotifyPropertyChangedFor(nameof(CurrentModuleSubtitle))]
    private string _currentModuleKey = "Home";

    [ObservableProperty] private bool _isSidebarExpanded = true;
    /// <summary>
    /// Stays null until LoadBusinessLogoAsync decodes non-empty logo bytes; HasBusinessLogo is
    /// notified with it so bindings can show or hide the logo.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasBusinessLogo))]
    private ImageSource? _businessLogoSource;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasBusinessBanner))]
    private ImageSource? _businessBannerSource;
    /// <summary>
    /// Count of requests waiting for this user, written only by RefreshPendingCountsAsync; a change
    /// also refreshes the banner flag, the banner text and the taskbar badge total.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasPendingRequests)), NotifyPropertyChangedFor(nameof(PendingBannerText)), NotifyPropertyChangedFor(nameof(TaskbarBadgeCount))]
    private int _pendingMyRequests;
    /// <summary>
    /// Requests waiting to be assigned; this count reaches only the taskbar badge, and only when
    /// the user can see ManageRequests.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(TaskbarBadgeCount))]
    private int _pendingToAssign;
    /// <summary>
    /// Holds the view element itself, not a view model; the constructor starts it on the home view
    /// and NavigateAsync swaps in one of the prebuilt screens.
    /// </summary>
    [ObservableProperty] private object? _currentView;
    [ObservableProperty] private string _welcomeText = string.Empty;

    /// <summary>
    /// Searches the module table on every read; both Home and any key missing from the table, such
    /// as TodaysSales, yield Inicio.
    /// </summary>
    public string CurrentModuleTitle => CurrentModuleKey == "Home"
        ? "Inicio"
        : AllModules.FirstOrDefault(m => m.NavigationKey == CurrentModuleKey)?.Title ?? "Inicio";

    /// <summary>
    /// Same lookup as the title, but a key missing from the table yields an empty subtitle instead
    /// of Panel principal.
    /// </summary>
    public string CurrentModuleSubtitle => CurrentModuleKey == "Home"
        ? "Panel principal"
        : AllModules.FirstOrDefault(m => m.NavigationKey == CurrentModuleKey)?.Subtitle ?? "";

    [RelayCommand]
    private void ToggleSidebar() => IsSidebarExpanded = !IsSidebarExpanded;

    public bool HasBusinessLogo => BusinessLogoSource is not null;
    public bool HasBusinessBanner => BusinessBannerSource is not null;

    /// <summary>
    /// These read the current user service on every access and raise no change notifications, so
    /// bindings see the values present when they first evaluate.
    /// </summary>
    public bool IsSysAdmin => _currentUser.IsSysAdmin;
    public string UserName => _currentUser.UserName;
    public string UserDisplayRole => _currentUser.IsSysAdmin ? "Administrador del Sistema" : "Usuario";
    /// <summary>
    /// Built on every read with the Spanish (Argentina) culture as weekday, two-digit day, month
    /// name and four-digit year; nothing raises a notification for it, so a bound label keeps the
    /// text from its first evaluation.
    /// </summary>
    public string CurrentDate => DateTime.Now.ToString("dddd, dd 'de' MMMM 'de' yyyy",
        new System.Globalization.CultureInfo("es-AR"));

    public string UserInitials
    {
        get
        {
            // Splitting on dot, space, underscore and hyphen with empty entries removed turns
            // juan.carlos_perez into juan, carlos and perez; the first letters of the first two
            // give JC, and a one-word name such as admin gives A.
            var parts = _currentUser.UserName.Split(['.', ' ', '_', '-'], StringSplitOptions.RemoveEmptyEntries);
            var initials = string.Concat(parts.Where(p => p.Length > 0)
                .Take(2).Select(p => char.ToUpper(p[0])));
            // Reached only when the split leaves no parts, as for a name made only of separators;
            // the first character of the raw name is used instead, so a name of three dots gives a
            // dot.
            return initials.Length > 0 ? initials : _currentUser.UserName[..1].ToUpper();
        }
    }

    /// <summary>
    /// Fixed in the constructor from the user's permissions at that moment; the section lists and
    /// every Has and Show flag derive from it, so permission changes later in the session do not
    /// change the menu.
    /// </summary>
    public IReadOnlyList<DashboardModule> VisibleModules { get; }

    public IReadOnlyList<DashboardModule> SalesModules { get; }
    public IReadOnlyList<DashboardModule> InventoryModules { get; }
    public IReadOnlyList<DashboardModule> RequestModules { get; }
    public IReadOnlyList<DashboardModule> ConfigModules { get; }
    public IReadOnlyList<DashboardModule> PortalWebModules { get; }
    public IReadOnlyList<DashboardModule> SysAdminModules { get; }

    /// <summary>
    /// False when filtering removed every module of that section.
    /// </summary>
    public bool HasSalesModules => SalesModules.Count > 0;
    public bool HasInventoryModules => InventoryModules.Count > 0;
    public bool HasRequestModules => RequestModules.Count > 0;
    public bool HasConfigModules => ConfigModules.Count > 0;
    public bool HasPortalWebModules => PortalWebModules.Count > 0;
    public bool HasSysAdminModules => SysAdminModules.Count > 0;

    /// <summary>
    /// Each flag is a linear search of VisibleModules by navigation key, repeated on every read;
    /// the key strings must match the table and the NavigateAsync switch exactly.
    /// </summary>
    public bool ShowInventory => HasKey("Inventory");
    public bool ShowMovements => HasKey("InventoryMovements");
    public bool ShowSales => HasKey("Sales");
    public bool ShowRequests => HasKey("Requests");
    public bool ShowManageRequests => HasKey("ManageRequests");
    public bool ShowSalesReport => HasKey("SalesReport");
    public bool ShowInventoryReport => HasKey("InventoryReport");
    public bool ShowSmallBox => HasKey("SmallBox");
    public bool ShowProducts => HasKey("Products");
    public bool ShowUsers => HasKey("Users");
    public bool ShowCompanies => HasKey("Companies");
    public bool ShowBranchOffices => HasKey("BranchOffices");
    public bool ShowScreens => HasKey("Screens");
    public bool ShowPermissions => HasKey("Permissions");
    public bool ShowRoles => HasKey("Roles");
    public bool ShowCategories => HasKey("Categories");
    public bool ShowProductStatuses => HasKey("ProductStatuses");
    public bool ShowPaymentMethods => HasKey("PaymentMethods");
    public bool ShowCombos => HasKey("Combos");
    public bool ShowPriceConfig => HasKey("PriceConfig");
    public bool ShowWebCategories => HasKey("WebCategories");
    public bool ShowWebProducts => HasKey("WebProducts");
    public bool ShowWebBadges => HasKey("WebBadges");
    public bool ShowWebAudit => HasKey("WebAudit");
    public bool ShowWebSeo => HasKey("WebSeo");
    public bool ShowWebHome => HasKey("WebHome");
    public bool ShowWebPages => HasKey("WebPages");
    public bool ShowWeb404 => HasKey("Web404");
    /// <summary>
    /// Not driven by the module table: TodaysSales has no entry there, so visibility comes straight
    /// from the sysadmin flag or the delete-sales permission.
    /// </summary>
    public bool ShowTodaysSales => _currentUser.IsSysAdmin || _currentUser.CanDeleteSales;

    public bool HasPendingRequests => PendingMyRequests > 0;
    /// <summary>
    /// Uses the singular wording only for exactly one; a count of 3 reads Tenés 3 solicitudes por
    /// atender.
    /// </summary>
    public string PendingBannerText => PendingMyRequests == 1
        ? "Tenés 1 solicitud por atender."
        : $"Tenés {PendingMyRequests} solicitudes por atender.";

    // Total para el ícono de la barra de tareas: contempla ambos roles según los
    // módulos que el usuario puede ver.
    public int TaskbarBadgeCount =>
        (ShowRequests ? PendingMyRequests : 0) + (ShowManageRequests ? PendingToAssign : 0);

    /// <summary>
    /// A value of -1 means no fetch has succeeded yet; RefreshPendingCountsAsync alerts only when
    /// the previous value is 0 or more, so the counts found at login silently set a baseline.
    /// </summary>
    private int _prevMyRequests = -1;
    private int _prevToAssign = -1;

    /// <summary>
    /// Receives each screen's view model through dependency injection and wraps it in its view
    /// here; the request lists are resolved separately through the service provider because they
    /// need two differently configured instances.
    /// </summary>
    public MainViewModel(
        ICurrentUserService currentUser,
        IThemeService themeService,
        IScopedMediator mediator,
        IUpdateService updateService,
        ISnackbarService snackbarService,
        BusinessListViewModel businessListVm,
        BranchOfficeListViewModel branchOfficeListVm,
        ScreenListViewModel screenListVm,
        PermissionListViewModel permissionListVm,
        RoleListViewModel roleListVm,
        UserListViewModel userListVm,
        CategoryListViewModel categoryListVm,
        ProductStatusListViewModel productStatusListVm,
        PaymentMethodListViewModel paymentMethodListVm,
        ProductListViewModel productListVm,
        ComboListViewModel comboListVm,
        SmallBoxPageViewModel smallBoxPageVm,
        InventoryListViewModel inventoryListVm,
        MovementHistoryListViewModel movementHistoryListVm,
        SaleViewModel saleVm,
        DailyReportViewModel dailyReportVm,
        InventoryReportViewModel inventoryReportVm,
        PriceConfigViewModel priceConfigVm,
        TodaySalesViewModel todaySalesVm,
        WebCategoryListViewModel webCategoryListVm,
        WebProductListViewModel webProductListVm,
        WebBadgeListViewModel webBadgeListVm,
        WebAuditListViewModel webAuditListVm,
        WebSeoFormViewModel webSeoVm,
        WebHomeFormViewModel webHomeVm,
        WebPageListViewModel webPageListVm,
        Web404ListViewModel web404ListVm,
        IServiceProvider serviceProvider)
    {
        _currentUser = currentUser;
        _themeService = themeService;
        _serviceProvider = serviceProvider;
        _mediator = mediator;
        _updateService = updateService;
        _snackbarService = snackbarService;

        // Set once from the user name at construction.
        WelcomeText = "Bienvenido, " + _currentUser.UserName;

        // Must run after _currentUser is assigned, because IsModuleVisible reads it through the
        // method group passed to Where; ToList materializes the result so the filter runs only
        // once.
        VisibleModules = AllModules.Where(IsModuleVisible).ToList().AsReadOnly();

        // Each section list filters the already visible modules by exact section string and keeps
        // table order; a module whose section matched none of these six strings would sit in
        // VisibleModules but in no section.
        SalesModules = VisibleModules.Where(m => m.Section == "Ventas").ToList().AsReadOnly();
        InventoryModules = VisibleModules.Where(m => m.Section == "Inventario").ToList().AsReadOnly();
        RequestModules = VisibleModules.Where(m => m.Section == "Solicitudes").ToList().AsReadOnly();
        ConfigModules = VisibleModules.Where(m => m.Section == "Configuración").ToList().AsReadOnly();
        PortalWebModules = VisibleModules.Where(m => m.Section == "Portal Web").ToList().AsReadOnly();
        SysAdminModules = VisibleModules.Where(m => m.Section == "Administración").ToList().AsReadOnly();

        // The home view binds to this view model itself, so it reads the section lists, flags and
        // counts defined here.
        _homeView = new HomeView { DataContext = this };
        _businessListView = new BusinessListView { DataContext = businessListVm };
        _branchOfficeListView = new BranchOfficeListView { DataContext = branchOfficeListVm };
        _screenListView = new ScreenListView { DataContext = screenListVm };
        _permissionListView = new PermissionListView { DataContext = permissionListVm };
        _roleListView = new RoleListView { DataContext = roleListVm };
        _userListView = new UserListView { DataContext = userListVm };
        _categoryListView = new CategoryListView { DataContext = categoryListVm };
        _productStatusListView = new ProductStatusListView { DataContext = productStatusListVm };
        _paymentMethodListView = new PaymentMethodListView { DataContext = paymentMethodListVm };
        _productListView = new ProductListView { DataContext = productListVm };
        _comboListView = new ComboListView { DataContext = comboListVm };
        _smallBoxPageView = new SmallBoxPageView { DataContext = smallBoxPageVm };
        _inventoryListView = new InventoryListView { DataContext = inventoryListVm };
        _movementHistoryListView = new MovementHistoryListView { DataContext = movementHistoryListVm };
        _saleView = new SaleView { DataContext = saleVm };
        // The two request lists need separate view model instances for their IsAdminMode values to
        // differ, which holds only when RequestListViewModel is not registered as one shared
        // instance.
        var requestListVm = serviceProvider.GetRequiredService<RequestListViewModel>();
        requestListVm.IsAdminMode = false;
        _requestListView = new RequestListView { DataContext = requestListVm };
        // Uses the same view type as the user's own request list; only the admin mode flag on its
        // view model sets the management screen apart.
        var manageVm = serviceProvider.GetRequiredService<RequestListViewModel>();
        manageVm.IsAdminMode = true;
        _manageRequestListView = new RequestListView { DataContext = manageVm };
        // These four views take their view model through their constructor rather than through an
        // initializer that sets DataContext.
        _dailyReportView = new DailyReportView(dailyReportVm);
        _inventoryReportView = new InventoryReportView(inventoryReportVm);
        _priceConfigView = new PriceConfigView(priceConfigVm);
        _todaySalesView = new TodaySalesView(todaySalesVm);
        _webCategoryListView = new WebCategoryListView { DataContext = webCategoryListVm };
        _webProductListView = new WebProductListView { DataContext = webProductListVm };
        _webBadgeListView = new WebBadgeListView { DataContext = webBadgeListVm };
        _webAuditListView = new WebAuditListView { DataContext = webAuditListVm };
        _webSeoView = new WebSeoView { DataContext = webSeoVm };
        _webHomeView = new WebHomeView { DataContext = webHomeVm };
        _webPageListView = new WebPageListView { DataContext = webPageListVm };
        _web404ListView = new Web404ListView { DataContext = web404ListVm };

        // The window opens on the home view while CurrentModuleKey keeps its Home default, so the
        // header and the content agree from the start.
        CurrentView = _homeView;
    }

    /// <summary>
    /// Must be called once after construction; the two loads start without being awaited, so they
    /// run on the calling thread until their first await and the method returns at once.
    /// </summary>
    public void StartBackgroundTasks()
    {
        // Every failure after the business id check is caught inside the method, so the task that
        // is not awaited never faults.
        LoadBusinessLogoAsync();
        // This first fetch sets the baseline counts, so the banner and badge are filled before the
        // first tick.
        RefreshPendingCountsAsync();
        // Detecta solicitudes nuevas y muestra el aviso en pantalla
        // cada 30s mientras el usuario esté adentro.
        _pendingTimer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(30)
        };
        // A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so the
        // refresh and its property updates run there; the task is discarded because the method
        // catches its own failures.
        _pendingTimer.Tick += (_, _) => _ = RefreshPendingCountsAsync();
        _pendingTimer.Start();
    }

    /// <summary>
    /// Polls the pending counts for the user's business and turns any increase since the last
    /// successful poll into a snackbar. For MyRequests, going from 3 to 4 alerts with a total of 4,
    /// while going from 4 to 2 stays silent and only lowers the banner count to 2.
    /// </summary>
    private async Task RefreshPendingCountsAsync()
    {
        // A user without a business id has nothing to poll, so the counts stay at 0 and no alert
        // or badge appears.
        if (_currentUser.BusinessId is not Guid businessId)
        {
            return;
        }

        try
        {
            // The single query result carries both the user's own pending count and the count
            // waiting to be assigned for this business.
            var result = await _mediator.Send(new Application.UseCases.Requests.GetPendingRequestCount.GetPendingRequestCountQuery(businessId));

            // Aviso en vivo sólo en transiciones mientras el usuario está adentro
            if (ShowRequests && _prevMyRequests >= 0 && result.MyRequests > _prevMyRequests)
            {
                // Shown only when the user can open Requests; when the new count is exactly 1 the
                // text just says there is one to attend, otherwise it names the new total.
                _snackbarService.Show(
                    "Solicitudes pendientes",
                    result.MyRequests == 1
                        ? "Tenés una solicitud por atender."
                        : $"Te asignaron una solicitud. Tenés {result.MyRequests} por atender.",
                    ControlAppearance.Caution,
                    new SymbolIcon(SymbolRegular.MailMultiple24, 14),
                    TimeSpan.FromSeconds(6));
            }
            // Same rule for the to-assign count, gated on the ManageRequests module; a rise from 0
            // to 2 reads Hay 2 por asignar.
            if (ShowManageRequests && _prevToAssign >= 0 && result.ToAssign > _prevToAssign)
            {
                _snackbarService.Show(
                    "Nueva solicitud por asignar",
                    result.ToAssign == 1
                        ? "Una sucursal creó una solicitud. Hay 1 por asignar."
                        : $"Una sucursal creó una solicitud. Hay {result.ToAssign} por asignar.",
                    ControlAppearance.Caution,
                    new SymbolIcon(SymbolRegular.MailInboxArrowRight24, 14),
                    TimeSpan.FromSeconds(6));
            }

            // The baselines change only after a successful fetch, so a failed poll leaves them
            // untouched and the next success compares against the last known counts.
            _prevMyRequests = result.MyRequests;
            _prevToAssign = result.ToAssign;
            // Setting the observable properties raises notifications for the banner and the badge;
            // setting an equal value raises none.
            PendingMyRequests = result.MyRequests;
            PendingToAssign = result.ToAssign;
        }
        catch
        {
            // Valor informativo: se ignora un fallo puntual de red
        }
    }

    private bool HasKey(string key) => VisibleModules.Any(m => m.NavigationKey == key);

    /// <summary>
    /// Decides visibility in a fixed order: system administrators see every module, sysadmin-only
    /// modules are then hidden from everyone else, a module without screen names is open to all,
    /// and otherwise one matching screen name grants access.
    /// </summary>
    private bool IsModuleVisible(DashboardModule module)
    {
        if (_currentUser.IsSysAdmin)
        {
            return true;
        }

        if (module.RequiresSysAdmin)
        {
            return false;
        }

        if (module.ScreenButtonNames is null)
        {
            return true;
        }

        // Any, not All: holding barButtonItem20 alone is enough to show SalesReport.
        return module.ScreenButtonNames.Any(name => _currentUser.HasScreen(name));
    }

    [RelayCommand]
    private void ToggleTheme()
    {
        // The flag is flipped first so SetTheme receives the new state, Dark when true and Light
        // when false.
        IsDarkTheme = !IsDarkTheme;
        _themeService.SetTheme(IsDarkTheme ? ApplicationTheme.Dark : ApplicationTheme.Light);
    }

    /// <summary>
    /// Single entry point for screen changes, called with a module's navigation key.
    /// </summary>
    [RelayCommand]
    private async Task NavigateAsync(string module)
    {
        // Leaving the price editor with unsaved changes asks for confirmation, even when the
        // target is the price screen itself; the check relies on that view's DataContext being a
        // PriceConfigViewModel.
        if (CurrentView == _priceConfigView &&
            _priceConfigView.DataContext is SisInventarios.WPF.ViewModels.PriceConfig.PriceConfigViewModel pVm &&
            pVm.HasChanges)
        {
            var dlg = new MessageBox
            {
                Title = "Cambios sin guardar",
                Content = "Tenés cambios de precios sin guardar.\n¿Querés descartarlos y salir?",
                PrimaryButtonText = "Descartar",
                CloseButtonText = "Cancelar"
            };
            // Any result other than the primary Descartar button, closing the dialog included,
            // cancels the navigation and leaves the key and the view unchanged.
            var res = await dlg.ShowDialogAsync();
            if (res != MessageBoxResult.Primary)
                return;
        }

        // Set before the view so the header notifications fire; an unknown key is stored as given
        // and shows the home view titled Inicio with an empty subtitle.
        CurrentModuleKey = module;

        // Keys must match the NavigationKey strings of the module table plus Home and TodaysSales;
        // any other string falls back to the home view.
        CurrentView = module switch
        {
            "Home" => _homeView,
            "Companies" => _businessListView,
            "BranchOffices" => _branchOfficeListView,
            "Screens" => _screenListView,
            "Permissions" => _permissionListView,
            "Roles" => _roleListView,
            "Users" => _userListView,
            "Categories" => _categoryListView,
            "ProductStatuses" => _productStatusListView,
            "PaymentMethods" => _paymentMethodListView,
            "Products" => _productListView,
            "Combos" => _comboListView,
            "SmallBox" => _smallBoxPageView,
            "Inventory" => _inventoryListView,
            "InventoryMovements" => _movementHistoryListView,
            "Sales" => _saleView,
            "Requests" => _requestListView,
            "ManageRequests" => _manageRequestListView,
            "SalesReport" => _dailyReportView,
            "InventoryReport" => _inventoryReportView,
            "PriceConfig" => _priceConfigView,
            "TodaysSales" => _todaySalesView,
            "WebCategories" => _webCategoryListView,
            "WebProducts" => _webProductListView,
            "WebBadges" => _webBadgeListView,
            "WebAudit" => _webAuditListView,
            "WebSeo" => _webSeoView,
            "WebHome" => _webHomeView,
            "WebPages" => _webPageListView,
            "Web404" => _web404ListView,
            _ => _homeView
        };

        // Because views are reused, a view model that implements INavigationTarget gets
        // OnNavigatedTo on every visit, including a repeat visit to the screen already shown.
        if (CurrentView is System.Windows.FrameworkElement fe && fe.DataContext is INavigationTarget navTarget)
        {
            navTarget.OnNavigatedTo();
        }

        // Every navigation also refreshes the pending counts, so the banner and badge update
        // without waiting for the next timer tick; the task is discarded because failures are
        // caught inside.
        _ = RefreshPendingCountsAsync();
    }

    private async Task CheckForUpdatesAsync()
    {
        try
        {
            var update = await _updateService.CheckForUpdatesAsync();
            if (update is null)
            {
                return;
            }

            if (update.IsMandatory)
            {
                var dialog = new MessageBox
                {
                    Title = "Actualización requerida",
                    Content = $"La versión {update.Version} es obligatoria. Debés actualizar para continuar.",
                    PrimaryButtonText = "Actualizar y reiniciar"
                };
                await dialog.ShowDialogAsync();

                await _updateService.ApplyAndRestartAsync(update);
            }
            else
            {
                _snackbarService.Show(
                    "Hay una versión nueva",
                    $"v{update.Version} está disponible.",
                    ControlAppearance.Secondary,
                    new SymbolIcon(SymbolRegular.ArrowDownload24, 14),
                    TimeSpan.FromSeconds(8));
            }
        }
        catch
        {
            // Sin red o el repositorio aún no publica releases: el trabajo en curso
            // del usuario nunca se interrumpe por fallos de verificación.
        }
    }

    /// <summary>
    /// Fetches the business record once and decodes its logo and banner bytes into frozen bitmaps;
    /// both share one try, so an exception while decoding the logo also leaves the banner unloaded.
    /// </summary>
    private async Task LoadBusinessLogoAsync()
    {
        // Without a business id both images stay null and the logo and banner flags stay false.
        if (_currentUser.BusinessId is not Guid businessId)
        {
            return;
        }

        try
        {
            // The result may be null, so both byte reads use null-conditional access and a missing
            // record loads nothing.
            var business = await _mediator.Send(new GetBusinessByIdQuery(businessId));
            var data = business?.LogoData;
            // Null and zero-length arrays are skipped, which leaves the property at its previous
            // value, null at startup.
            if (data is { Length: > 0 })
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(data);
                // With OnLoad the whole stream is decoded during EndInit, so the bitmap keeps no
                // reference to the MemoryStream afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                // Freezing makes the bitmap immutable and usable across threads before it is
                // assigned to the bound property.
                bitmap.Freeze();
                BusinessLogoSource = bitmap;
            }

            // Decoded the same way as the logo and set independently of it, so a business can show
            // a banner without a logo or a logo without a banner.
            var banner = business?.BannerData;
            if (banner is { Length: > 0 })
            {
                var banBmp = new BitmapImage();
                banBmp.BeginInit();
                banBmp.StreamSource = new MemoryStream(banner);
                banBmp.CacheOption = BitmapCacheOption.OnLoad;
                banBmp.EndInit();
                banBmp.Freeze();
                BusinessBannerSource = banBmp;
            }
        }
        catch
        {
            // Sin logo/banner configurado, o la base aún no existe.
        }
    }

    [RelayCommand]
    private void Logout()
    {
        // Looked up by type among the application's open windows before anything closes; when none
        // is found, the null-conditional close below does nothing.
        var mainWindow = System.Windows.Application.Current.Windows.OfType<Views.Home.MainWindow>().FirstOrDefault();

        _pendingTimer?.Stop();
        _pendingTimer = null;

        // Clears the current user before the login window is resolved and shown.
        _currentUser.Clear();
        var loginWindow = _serviceProvider.GetRequiredService<LoginWindow>();
        // Showing the login window before closing the main one matters because, under WPF's
        // default OnLastWindowClose shutdown mode, closing the only open window would end the
        // application.
        loginWindow.Show();

        mainWindow?.Close();
    }

}
