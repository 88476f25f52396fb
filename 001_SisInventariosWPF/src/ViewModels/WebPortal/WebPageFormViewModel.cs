/*
 * Backs a form that creates or edits one web page. Each field is an observable property, and
 * counters, colour brushes and search-result preview text are derived from those fields. The
 * constructor loads an existing page if one is given, and that page's Id makes SaveAsync send the
 * update command instead of the create command. BuildInput turns the current fields into one
 * WebPageInput used by both saving and previewing. Results leave through the onSaved and
 * onCancelled callbacks, and IsLoading makes CanSave false while a request runs.
 */
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebPages;
using SisInventarios.Application.UseCases.Web.WebPages.CreatePagePreview;
using SisInventarios.Domain.Enums;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebPageFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ICurrentUserService _currentUser;
    private readonly string _portalUrl;
    /// <summary>
    /// Set only from an existing page, and its presence means edit mode.
    /// </summary>
    private readonly Guid? _editId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;

    /// <summary>
    /// Once true, title edits only replace a blank slug. It is set by any slug change, when an
    /// existing page is loaded and at the start of a save.
    /// </summary>
    private bool _slugTouched;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanSave), nameof(ShowTitleError), nameof(SeoTitlePreview))]
    private string _title = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SeoUrlPreview))]
    private string _slug = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SeoTitlePreview), nameof(MetaTitleCount), nameof(MetaTitleCountBrush))]
    private string? _metaTitle;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SeoDescPreview), nameof(MetaDescCount), nameof(MetaDescCountBrush))]
    private string? _metaDescription;

    [ObservableProperty]
    private string? _longDescription;

    [ObservableProperty]
    private bool _isFaq;

    [ObservableProperty]
    private bool _showInFooter = true;

    [ObservableProperty]
    private int _sortOrder;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    public bool IsEditing => _editId.HasValue;
    public string Title2 => IsEditing ? "Editar página" : "Nueva página";
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool ShowTitleError => _slugTouched && string.IsNullOrWhiteSpace(Title);
    public bool CanSave => !string.IsNullOrWhiteSpace(Title) && !IsLoading;

    /// <summary>
    /// Uses the meta title if there is one, otherwise the title with the store suffix, otherwise
    /// fixed placeholder text.
    /// </summary>
    public string SeoTitlePreview =>
        !string.IsNullOrWhiteSpace(MetaTitle) ? MetaTitle!
            : !string.IsNullOrWhiteSpace(Title) ? Title + " | Mi Tienda"
            : "Título de la página | Mi Tienda";

    public string SeoDescPreview =>
        !string.IsNullOrWhiteSpace(MetaDescription) ? MetaDescription!
            : "Acá aparece el resumen que verán en Google bajo el título.";

    public string SeoUrlPreview =>
        $"mitienda.example › pagina › {(string.IsNullOrWhiteSpace(Slug) ? "..." : Slug)}";

    public string MetaTitleCount => $"{(MetaTitle ?? "").Length}/60";
    public Brush MetaTitleCountBrush => CountBrush((MetaTitle ?? "").Length, 60);

    public string MetaDescCount => $"{(MetaDescription ?? "").Length}/155";
    public Brush MetaDescCountBrush => CountBrush((MetaDescription ?? "").Length, 155);

    /// <summary>
    /// Picks a counter colour band: empty, over max, above 60% of max, or otherwise short. For max
    /// 60 the cut is 36, so 40 characters fall in the third band, 61 in the over-max band and 20 in
    /// the last band.
    /// </summary>
    private static Brush CountBrush(int len, int max) =>
        len == 0 ? new SolidColorBrush(Color.FromRgb(163, 163, 163))
            : len > max ? new SolidColorBrush(Color.FromRgb(231, 76, 60))
                : len > max * 0.6 ? new SolidColorBrush(Color.FromRgb(39, 174, 96))
                    : new SolidColorBrush(Color.FromRgb(197, 90, 17));

    public WebPageFormViewModel(
        IScopedMediator mediator,
        ICurrentUserService currentUser,
        string portalUrl,
        WebPageDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _currentUser = currentUser;
        _portalUrl = portalUrl;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        // Assigns backing fields directly, so change handlers and notifications do not run while
        // loading. PageType 1 maps to FAQ, the same value BuildInput writes back.
        if (existing is not null)
        {
            _editId = existing.Id;
            _title = existing.Title;
            _slug = existing.Slug;
            _metaTitle = existing.MetaTitle;
            _metaDescription = existing.MetaDescription;
            _longDescription = existing.LongDescription;
            _isFaq = existing.PageType == (int)WebPageType.Faq;
            _showInFooter = existing.ShowInFooter;
            _sortOrder = existing.SortOrder;
            // Keeps later title edits from replacing the stored slug.
            _slugTouched = true;
        }
    }

    partial void OnTitleChanged(string value)
    {
        // Regenerates the slug from the title while the user has not set one, or whenever the slug
        // is blank.
        if (!_slugTouched || string.IsNullOrWhiteSpace(Slug))
        {
            var wasTouched = _slugTouched;
            Slug = Common.Slugifier.Slugify(value);
            _slugTouched = wasTouched;
        }
    }

    partial void OnSlugChanged(string value) => _slugTouched = true;

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Marks the form as touched, so a blank title now shows its error.
        _slugTouched = true;
        OnPropertyChanged(nameof(ShowTitleError));
        if (!CanSave) return;

        var businessId = _currentUser.BusinessId;
        // With no current business there is nothing to save under, so it returns without setting a
        // message.
        if (businessId is null) return;

        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            var input = BuildInput();
            if (IsEditing)
                await _mediator.Send(new UpdateWebPageCommand(_editId!.Value, businessId.Value, _currentUser.UserId, input));
            else
                await _mediator.Send(new CreateWebPageCommand(businessId.Value, _currentUser.UserId, input));

            // Tells the owner whether this was an edit, and is reached only when the command did
            // not throw.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // Prefers the inner exception's message. The finally block still clears IsLoading
            // after this return.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
            return;
        }
        finally
        {
            IsLoading = false;
        }
    }

    [RelayCommand]
    private async Task PreviewAsync()
    {
        // Checked here because preview is not gated by CanSave, and BuildInput needs a title.
        if (string.IsNullOrWhiteSpace(Title))
        {
            ErrorMessage = "Poné un título antes de previsualizar.";
            return;
        }

        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            var input = BuildInput();
            // The command returns a token that becomes the last segment of the preview URL under
            // the portal address.
            var token = await _mediator.Send(new CreatePagePreviewCommand(input));
            var url = $"{_portalUrl}/pagina/preview/{token}";

            // UseShellExecute lets the operating system open the URL in the default browser.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url)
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
    /// A blank slug is rebuilt from the title, and the null-forgiving Title relies on callers
    /// having checked that the title is not blank. LongDescription is passed untrimmed.
    /// </summary>
    private WebPageInput BuildInput() => new(
        Slug: string.IsNullOrWhiteSpace(Slug) ? Common.Slugifier.Slugify(Title!) : Slug.Trim(),
        Title: Title!.Trim(),
        MetaTitle: MetaTitle?.Trim(),
        MetaDescription: MetaDescription?.Trim(),
        LongDescription: LongDescription,
        PageType: IsFaq ? (int)WebPageType.Faq : (int)WebPageType.Page,
        ShowInFooter: ShowInFooter,
        SortOrder: SortOrder);

    /// <summary>
    /// Hands control back to the owner without saving.
    /// </summary>
    [RelayCommand]
    private void Cancel() => _onCancelled();
}
