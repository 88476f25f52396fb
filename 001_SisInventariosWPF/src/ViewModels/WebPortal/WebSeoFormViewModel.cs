/*
 * Backs the screen that edits the portal's SEO settings (site url and title, default description), contact and social
 * links, the local business data and the header of the offers page (texts, icon, colour, image and its display mode).
 * LoadAsync fills the fields (also each time the screen is shown); SaveAsync sends them back whole. The offers image
 * goes through the crop window and is uploaded at once. PreviewOffersAsync stores the unsaved offers header on the
 * server and opens the portal with the returned token, as the page editor does.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Configuration;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebSeo.CreateOffersPreview;
using SisInventarios.Application.UseCases.Web.WebSeo.GetWebSeoSettings;
using SisInventarios.Application.UseCases.Web.WebSeo.UpdateWebSeoSettings;
using SisInventarios.Application.UseCases.Web.WebSeo.UploadOffersMedia;
using SisInventarios.WPF.Views.WebPortal;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebSeoFormViewModel : ObservableObject, INavigationTarget
{
    /// <summary>
    /// Used whenever the colour is blank: when loaded settings lack one, on save and on preview.
    /// </summary>
    private const string DefaultOffersColor = "#e6711e";

    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;
    /// <summary>
    /// The trailing slash is removed so the preview address gets exactly one slash before its path.
    /// The fallback address is used when Api:PortalUrl is absent.
    /// </summary>
    private readonly string _portalUrl;

    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool CanSave => !IsLoading;

    /// <summary>
    /// Value is what is stored and sent, and the second text is what the picker shows. The first
    /// entry is the fallback for a missing or unknown value.
    /// </summary>
    public IReadOnlyList<OffersImageModeOption> OffersImageModes { get; } =
    [
        new("default",    "Normal"),
        new("overlay",    "Superpuesta al texto"),
        new("polaroid",   "Polaroid"),
        new("framed",     "Enmarcada"),
        new("redondeado", "Bordes redondeados"),
    ];

    // ── SEO y contacto ────────────────────────────────────────────────────────

    [ObservableProperty] private string? _siteUrl;
    [ObservableProperty] private string _siteTitle = string.Empty;
    /// <summary>
    /// The default keeps its surrounding spaces, and SaveAsync sends the separator untrimmed.
    /// </summary>
    [ObservableProperty] private string _siteTitleSeparator = " | ";
    [ObservableProperty] private string? _defaultMetaDescription;
    [ObservableProperty] private string? _whatsappNumber;
    [ObservableProperty] private string? _whatsappDefaultMessage;
    [ObservableProperty] private string? _facebookUrl;
    [ObservableProperty] private string? _instagramUrl;
    [ObservableProperty] private string? _twitterUrl;
    [ObservableProperty] private string? _youtubeUrl;
    [ObservableProperty] private string? _localBusinessAddress;
    [ObservableProperty] private string? _localBusinessHours;

    // ── Encabezado de ofertas ─────────────────────────────────────────────────

    [ObservableProperty] private string? _offersEyebrow;
    [ObservableProperty] private string? _offersTitle;
    [ObservableProperty] private string? _offersSubtitle;
    [ObservableProperty] private string? _offersIconKey;
    [ObservableProperty] private string _offersColorHex = DefaultOffersColor;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasOffersImage))]
    private string? _offersImagePath;

    [ObservableProperty] private OffersImageModeOption? _selectedOffersImageMode;

    public bool HasOffersImage => !string.IsNullOrWhiteSpace(OffersImagePath);

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(IsNotLoading))]
    private bool _isLoading;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public WebSeoFormViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser,
        IConfiguration configuration)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
        _portalUrl = (configuration["Api:PortalUrl"] ?? "https://portal.example").TrimEnd('/');
        // Set through the backing field so the picker starts on the first mode before LoadAsync
        // answers.
        _selectedOffersImageMode = OffersImageModes[0];
        // Not awaited. Errors land in ErrorMessage, and the fields keep their defaults until the
        // load finishes.
        _ = LoadAsync();
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Without a current business nothing is queried; the finally block still clears
            // IsLoading.
            if (_currentUser.BusinessId is not Guid bizId) return;
            // Sin configuración guardada todavía la consulta no trae nada: quedan los valores por defecto.
            var s = await _mediator.Send(new GetWebSeoSettingsQuery(bizId));
            if (s is null) return;

            // Every field is overwritten from the server, so a reload on navigation discards edits
            // that were not saved.
            SiteUrl = s.SiteUrl;
            SiteTitle = s.SiteTitle;
            SiteTitleSeparator = s.SiteTitleSeparator;
            DefaultMetaDescription = s.DefaultMetaDescription;
            WhatsappNumber = s.WhatsappNumber;
            WhatsappDefaultMessage = s.WhatsappDefaultMessage;
            FacebookUrl = s.FacebookUrl;
            InstagramUrl = s.InstagramUrl;
            TwitterUrl = s.TwitterUrl;
            YoutubeUrl = s.YoutubeUrl;
            LocalBusinessAddress = s.LocalBusinessAddress;
            LocalBusinessHours = s.LocalBusinessHours;
            OffersEyebrow = s.OffersEyebrow;
            OffersTitle = s.OffersTitle;
            OffersSubtitle = s.OffersSubtitle;
            OffersIconKey = s.OffersIconKey;
            // A stored blank colour falls back to the default, so the colour field is never empty
            // after loading.
            OffersColorHex = string.IsNullOrWhiteSpace(s.OffersColorHex) ? DefaultOffersColor : s.OffersColorHex;
            OffersImagePath = s.OffersImagePath;
            // Matches on the stored value; an unknown or null mode selects the first option.
            SelectedOffersImageMode = OffersImageModes.FirstOrDefault(m => m.Value == s.OffersImageMode)
                                      ?? OffersImageModes[0];
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    [RelayCommand]
    private async Task UploadOffersImageAsync()
    {
        if (_currentUser.BusinessId is not Guid bizId) return;
        // Crops to a 4:3 ratio. Null means the user cancelled either dialog.
        var bytes = CropImageWindow.PickAndCrop(4d / 3d);
        if (bytes is null) return;
        IsLoading = true;
        ErrorMessage = string.Empty;
        // The returned path goes into OffersImagePath, which SaveAsync and the preview then send.
        // IsLoading keeps CanSave false meanwhile.
        try { OffersImagePath = await _mediator.Send(new UploadOffersMediaCommand(bizId, bytes)); }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void RemoveOffersImage() => OffersImagePath = null;

    /// <summary>
    /// Whitespace-only text becomes null; any other text is trimmed.
    /// </summary>
    private static string? Blank(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    /// <summary>
    /// Shared by save and preview so both send the same colour and mode, never blank.
    /// </summary>
    private string ColorOrDefault => string.IsNullOrWhiteSpace(OffersColorHex) ? DefaultOffersColor : OffersColorHex.Trim();
    private string ImageMode => SelectedOffersImageMode?.Value ?? OffersImageModes[0].Value;

    [RelayCommand]
    private async Task SaveAsync()
    {
        if (_currentUser.BusinessId is not Guid bizId) return;
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // SiteTitle is trimmed but not blanked, so an empty title is sent as an empty string
            // rather than null.
            var input = new WebSeoSettingsInput(
                Blank(SiteUrl), SiteTitle.Trim(), SiteTitleSeparator, Blank(DefaultMetaDescription),
                Blank(WhatsappNumber), Blank(WhatsappDefaultMessage),
                Blank(FacebookUrl), Blank(InstagramUrl), Blank(TwitterUrl), Blank(YoutubeUrl),
                Blank(LocalBusinessAddress), Blank(LocalBusinessHours),
                Blank(OffersEyebrow), Blank(OffersTitle), Blank(OffersSubtitle), Blank(OffersIconKey),
                ColorOrDefault, Blank(OffersImagePath), ImageMode);
            // The whole settings set is sent in one command, together with the current user id.
            await _mediator.Send(new UpdateWebSeoSettingsCommand(bizId, _currentUser.UserId, input));
            _snackbar.Show("Configuración guardada", "Los datos de SEO, contacto y ofertas fueron actualizados.",
                ControlAppearance.Success,
                new SymbolIcon(SymbolRegular.CheckmarkCircle24, 14),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    [RelayCommand]
    private async Task PreviewOffersAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Only the offers header is sent, as a draft that is not saved. Unlike save and
            // upload, this runs without checking for a current business.
            var draft = new WebOffersHeaderInput(
                Blank(OffersEyebrow), Blank(OffersTitle), Blank(OffersSubtitle), Blank(OffersIconKey),
                ColorOrDefault, Blank(OffersImagePath), ImageMode);
            var token = await _mediator.Send(new CreateOffersHeaderPreviewCommand(draft));
            // UseShellExecute lets the operating system open the address in the default browser.
            // The token from the server is the last path segment.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo($"{_portalUrl}/ofertas/preview/{token}")
            {
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// Reloads from the server each time the screen is shown. The returned task is not awaited, so
    /// errors surface only through ErrorMessage.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
