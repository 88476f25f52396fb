/*
 * Backs the screen that edits the portal home: the hero (texts, button, icon, background image), the strip of stat
 * boxes, the brand strip and the carousel slides. LoadAsync fills everything from the stored config (also each time
 * the screen is shown); SaveAsync sends it back whole. Images go through the crop window and are uploaded at once,
 * keeping the returned path base. PreviewAsync stores the unsaved draft on the server and opens the portal with the
 * returned token, as the page editor does.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Configuration;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebHome.CreateHomePreview;
using SisInventarios.Application.UseCases.Web.WebHome.GetWebHomeConfig;
using SisInventarios.Application.UseCases.Web.WebHome.UpdateWebHomeConfig;
using SisInventarios.Application.UseCases.Web.WebHome.UploadHomeHeroImage;
using SisInventarios.Application.UseCases.Web.WebHome.UploadHomeSlideImage;
using SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductOptions;
using SisInventarios.WPF.Common;
using SisInventarios.WPF.Converters;
using SisInventarios.WPF.Views.WebPortal;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebHomeFormViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;
    /// <summary>
    /// Portal base address without a trailing slash, used to build the preview address.
    /// </summary>
    private readonly string _portalUrl;

    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    /// <summary>
    /// No field is required; saving is blocked only while a load, upload, save or preview is
    /// running.
    /// </summary>
    public bool CanSave => !IsLoading;

    public IReadOnlyList<IconOption> Icons => WebIconCatalog.Icons;

    // ── Hero ──────────────────────────────────────────────────────────────────

    [ObservableProperty] private string _heroEyebrow = string.Empty;
    [ObservableProperty] private string _heroTitle = string.Empty;
    [ObservableProperty] private string? _heroDescription;
    [ObservableProperty] private string? _heroCtaLabel;
    [ObservableProperty] private string? _heroCtaUrl;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasHeroImage))]
    private string? _heroBackgroundImagePath;

    [ObservableProperty] private IconOption? _selectedHeroIcon;

    public bool HasHeroImage => !string.IsNullOrWhiteSpace(HeroBackgroundImagePath);

    // ── Estadísticas, marcas y diapositivas ───────────────────────────────────

    public ObservableCollection<WebStatRow> StatBoxes { get; } = [];

    [ObservableProperty] private bool _brandsEnabled;
    [ObservableProperty] private string? _brandsTitle;
    public ObservableCollection<WebBrandRow> Brands { get; } = [];

    public ObservableCollection<WebSlideRow> Slides { get; } = [];
    /// <summary>
    /// Products a slide can link to, refreshed on every load.
    /// </summary>
    public ObservableCollection<WebProductOptionDto> ProductOptions { get; } = [];

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(IsNotLoading))]
    private bool _isLoading;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public WebHomeFormViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser,
        IConfiguration configuration)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
        // Reads Api:PortalUrl from configuration and falls back to a fixed address when the key is
        // missing.
        _portalUrl = (configuration["Api:PortalUrl"] ?? "https://portal.example").TrimEnd('/');
        // Loads at construction without awaiting; OnNavigatedTo loads again each time the screen
        // is shown.
        _ = LoadAsync();
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Without a business id the method returns early; the finally block still clears
            // IsLoading, and the fields keep their values.
            if (_currentUser.BusinessId is not Guid bizId) return;
            var cfg = await _mediator.Send(new GetWebHomeConfigQuery(bizId));
            // Both queries finish before anything is assigned, so if either fails the form keeps
            // its previous contents.
            var options = await _mediator.Send(new GetWebProductOptionsQuery(bizId, null));

            ProductOptions.Clear();
            foreach (var o in options) ProductOptions.Add(o);

            HeroEyebrow = cfg.HeroEyebrow;
            HeroTitle = cfg.HeroTitle;
            HeroDescription = cfg.HeroDescription;
            HeroCtaLabel = cfg.HeroCtaLabel;
            HeroCtaUrl = cfg.HeroCtaUrl;
            HeroBackgroundImagePath = cfg.HeroBackgroundImagePath;
            // The icon is matched by key; an unknown key leaves no icon selected.
            SelectedHeroIcon = WebIconCatalog.Icons.FirstOrDefault(i => i.Key == cfg.HeroIconKey);

            StatBoxes.Clear();
            foreach (var s in cfg.StatBoxes) StatBoxes.Add(new WebStatRow { Value = s.Value, Label = s.Label });

            BrandsEnabled = cfg.BrandsEnabled;
            BrandsTitle = cfg.BrandsTitle;
            Brands.Clear();
            foreach (var b in cfg.Brands) Brands.Add(new WebBrandRow { Name = b.Name, LinkUrl = b.LinkUrl });

            Slides.Clear();
            // Stored slides may be null. They are listed in SortOrder order, and that order is
            // what SaveAsync later sends back.
            foreach (var s in (cfg.Slides ?? []).OrderBy(s => s.SortOrder))
                Slides.Add(new WebSlideRow
                {
                    ImagePath = s.ImagePath, Title = s.Title, Subtitle = s.Subtitle, CtaLabel = s.CtaLabel,
                    LinkUrl = s.LinkUrl, WebProductId = s.WebProductId, Preview = Thumb(s.ImagePath),
                });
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

    /// <summary>
    /// Uses MediaThumbConverter directly to turn a path into a preview image. Any result that is
    /// not an ImageSource gives null.
    /// </summary>
    private static ImageSource? Thumb(string? path) =>
        new MediaThumbConverter().Convert(path, typeof(ImageSource), null, CultureInfo.InvariantCulture) as ImageSource;

    // ── Listas ────────────────────────────────────────────────────────────────

    [RelayCommand]
    private void AddStat() => StatBoxes.Add(new WebStatRow { Value = string.Empty, Label = string.Empty });

    /// <summary>
    /// Removes by reference; a row that is not in the list is ignored.
    /// </summary>
    [RelayCommand]
    private void RemoveStat(WebStatRow row) => StatBoxes.Remove(row);

    [RelayCommand]
    private void AddBrand() => Brands.Add(new WebBrandRow { Name = string.Empty, LinkUrl = string.Empty });

    [RelayCommand]
    private void RemoveBrand(WebBrandRow row) => Brands.Remove(row);

    [RelayCommand]
    private void AddSlide() => Slides.Add(new WebSlideRow
    {
        ImagePath = string.Empty, Title = string.Empty, Subtitle = string.Empty,
        CtaLabel = string.Empty, LinkUrl = string.Empty,
    });

    [RelayCommand]
    private void RemoveSlide(WebSlideRow row) => Slides.Remove(row);

    [RelayCommand]
    private void MoveSlideUp(WebSlideRow row) => MoveSlide(row, -1);

    [RelayCommand]
    private void MoveSlideDown(WebSlideRow row) => MoveSlide(row, 1);

    /// <summary>
    /// Moves a slide one place. Example: with three slides, moving index 2 down targets index 3,
    /// which is out of range, so nothing happens. A row that is not found gives index -1 and is
    /// ignored.
    /// </summary>
    private void MoveSlide(WebSlideRow row, int delta)
    {
        var oldIndex = Slides.IndexOf(row);
        var newIndex = oldIndex + delta;
        if (oldIndex < 0 || newIndex < 0 || newIndex >= Slides.Count) return;
        Slides.Move(oldIndex, newIndex);
    }

    // ── Imágenes ──────────────────────────────────────────────────────────────

    [RelayCommand]
    private async Task UploadHeroImageAsync()
    {
        // Uploads need the business id; without it the command does nothing.
        if (_currentUser.BusinessId is not Guid bizId) return;
        var bytes = CropImageWindow.PickAndCrop(16d / 9d);
        if (bytes is null) return;
        IsLoading = true;
        ErrorMessage = string.Empty;
        // The upload uses IsLoading rather than a separate flag, so Save and Preview are blocked
        // while it runs. On failure the previous path is kept.
        try { HeroBackgroundImagePath = await _mediator.Send(new UploadHomeHeroImageCommand(bizId, bytes)); }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void RemoveHeroImage() => HeroBackgroundImagePath = null;

    [RelayCommand]
    private async Task UploadSlideImageAsync(WebSlideRow row)
    {
        if (_currentUser.BusinessId is not Guid bizId) return;
        var bytes = CropImageWindow.PickAndCrop(16d / 9d);
        if (bytes is null) return;
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // The new path is written into the row object itself, so the slide keeps its list
            // position. Preview is then rebuilt from that path. If the upload fails, the row is
            // unchanged.
            row.ImagePath = await _mediator.Send(new UploadHomeSlideImageCommand(bizId, bytes));
            row.Preview = Thumb(row.ImagePath);
        }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsLoading = false; }
    }

    // ── Guardar y vista previa ────────────────────────────────────────────────

    private WebHomeConfigInput BuildInput() => new(
        HeroEyebrow.Trim(),
        HeroTitle.Trim(),
        Blank(HeroDescription),
        Blank(HeroCtaLabel),
        Blank(HeroCtaUrl),
        Blank(HeroBackgroundImagePath),
        SelectedHeroIcon?.Key,
        StatBoxes.Where(s => !string.IsNullOrWhiteSpace(s.Value) || !string.IsNullOrWhiteSpace(s.Label))
            .Select(s => new WebStatBoxDto((s.Value ?? "").Trim(), (s.Label ?? "").Trim())).ToList(),
        BrandsEnabled,
        Blank(BrandsTitle),
        Brands.Where(b => !string.IsNullOrWhiteSpace(b.Name))
            .Select(b => new WebBrandRowDto(b.Name.Trim(), (b.LinkUrl ?? "").Trim())).ToList(),
        // Una diapositiva sin imagen no se muestra en el portal: solo se envían las que tienen.
        Slides.Where(s => s.HasImage)
            .Select((s, i) => new WebHomeSlideDto(s.ImagePath, (s.Title ?? "").Trim(), (s.Subtitle ?? "").Trim(),
                (s.CtaLabel ?? "").Trim(), (s.LinkUrl ?? "").Trim(), s.WebProductId, i)).ToList());

    private static string? Blank(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    /// <summary>
    /// Sends the whole home as built by BuildInput. Stat boxes with both texts blank, brands with a
    /// blank name and slides without an image are dropped. Slide positions are renumbered from the
    /// current order; for example, three slides whose middle one has no image are sent as positions
    /// 0 and 1.
    /// </summary>
    [RelayCommand]
    private async Task SaveAsync()
    {
        // Returns before IsLoading is set, so without a business id nothing changes on screen.
        if (_currentUser.BusinessId is not Guid bizId) return;
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            await _mediator.Send(new UpdateWebHomeConfigCommand(bizId, _currentUser.UserId, BuildInput()));
            _snackbar.Show("Home guardado", "Los cambios del inicio ya se ven en el portal.",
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
    private async Task PreviewAsync()
    {
        // Preview needs no business id and sends the unsaved draft, so changes can be viewed
        // before saving.
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // The returned token becomes part of the preview address.
            var token = await _mediator.Send(new CreateHomePreviewCommand(BuildInput()));
            // UseShellExecute lets the system open the address with its default handler. Nothing
            // is saved by this step.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo($"{_portalUrl}/preview/{token}")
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
    /// The returned task is not awaited; LoadAsync's own catch handles errors.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
