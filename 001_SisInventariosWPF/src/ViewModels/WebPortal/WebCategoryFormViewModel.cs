/*
 * Backs the form that creates or edits a web category: the core category it publishes, texts, slug (derived from the
 * name until the user edits it), icon, colour, SEO fields and two images (hero and cover). Images go through the crop
 * window and are uploaded at once; the returned path base is kept in the field and shown as a thumbnail from
 * {mediaBaseUrl}/media/{path}-thumb.jpg. SaveAsync sends the update or create command and reports through onSaved.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.Web.WebCategories.CreateWebCategory;
using SisInventarios.Application.UseCases.Web.WebCategories.UpdateWebCategory;
using SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryCover;
using SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryMedia;
using SisInventarios.WPF.Common;
using SisInventarios.WPF.Views.WebPortal;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebCategoryFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly Guid _businessId;
    private readonly Guid _userId;
    private readonly string _mediaBaseUrl;
    /// <summary>
    /// Set only when an existing web category is passed in; it decides between the update and
    /// create commands.
    /// </summary>
    private readonly Guid? _editId;
    /// <summary>
    /// Core category of the edited item, matched against Categories once they have loaded.
    /// </summary>
    private readonly Guid? _initialCategoryId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;
    /// <summary>
    /// While false, every Name change rewrites Slug. It becomes true once the user changes the
    /// slug, and from the start when editing.
    /// </summary>
    private bool _slugTouched;
    /// <summary>
    /// Set on the first save attempt. Until then ShowNameError and ShowCategoryError stay false, so
    /// an untouched new form shows no errors.
    /// </summary>
    private bool _touched;

    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar categoría web" : "Nueva categoría web";
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool ShowNameError => _touched && string.IsNullOrWhiteSpace(Name);
    public bool ShowCategoryError => _touched && SelectedCategory is null;
    /// <summary>
    /// Name and core category are the only required fields.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && SelectedCategory is not null && !IsLoading;

    public ObservableCollection<CategoryDto> Categories { get; } = [];
    public IReadOnlyList<IconOption> Icons => WebIconCatalog.Icons;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(ShowCategoryError))]
    private CategoryDto? _selectedCategory;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(ShowNameError))]
    private string _name = string.Empty;

    [ObservableProperty] private string _slug = string.Empty;
    [ObservableProperty] private string? _slogan;
    [ObservableProperty] private string? _shortDescription;
    [ObservableProperty] private string? _longDescription;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HeroImageUrl), nameof(HasHeroImage))]
    private string? _heroImagePath;

    [ObservableProperty] private string? _heroImageAlt;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CoverImageUrl), nameof(HasCoverImage))]
    private string? _coverImagePath;

    [ObservableProperty] private IconOption? _selectedIcon;
    [ObservableProperty] private string? _colorHex;
    [ObservableProperty] private string? _metaTitle;
    [ObservableProperty] private string? _metaDescription;
    [ObservableProperty] private int _sortOrder;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(IsNotLoading))]
    private bool _isLoading;

    [ObservableProperty] private bool _isUploadingImage;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public string? HeroImageUrl => ThumbUrl(HeroImagePath);
    public string? CoverImageUrl => ThumbUrl(CoverImagePath);
    public bool HasHeroImage => !string.IsNullOrWhiteSpace(HeroImagePath);
    public bool HasCoverImage => !string.IsNullOrWhiteSpace(CoverImagePath);

    /// <summary>
    /// Example: path "abc" gives "{base}/media/abc-thumb.jpg". A blank path or an empty base gives
    /// null, and no thumbnail is shown.
    /// </summary>
    private string? ThumbUrl(string? path) =>
        string.IsNullOrWhiteSpace(path) || string.IsNullOrEmpty(_mediaBaseUrl)
            ? null : $"{_mediaBaseUrl}/media/{path}-thumb.jpg";

    public WebCategoryFormViewModel(
        IScopedMediator mediator,
        Guid businessId,
        Guid userId,
        string mediaBaseUrl,
        WebCategoryDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _businessId = businessId;
        _userId = userId;
        // Trailing slashes are removed so ThumbUrl joins base and "/media" with a single slash.
        _mediaBaseUrl = mediaBaseUrl.TrimEnd('/');
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        if (existing is not null)
        {
            _editId = existing.Id;
            _initialCategoryId = existing.IdCategory;
            _name = existing.Name;
            _slug = existing.Slug;
            _slogan = existing.Slogan;
            _shortDescription = existing.ShortDescription;
            _longDescription = existing.LongDescription;
            _heroImagePath = existing.HeroImagePath;
            _heroImageAlt = existing.HeroImageAlt;
            _coverImagePath = existing.CoverImagePath;
            // The icon is looked up by key; an unknown or missing key leaves no icon selected.
            _selectedIcon = WebIconCatalog.Icons.FirstOrDefault(i => i.Key == existing.IconKey);
            _colorHex = existing.ColorHex;
            _metaTitle = existing.MetaTitle;
            _metaDescription = existing.MetaDescription;
            _sortOrder = existing.SortOrder;
            // An existing slug counts as chosen by the user, so renaming does not overwrite it.
            _slugTouched = true;
        }

        // Starts without being awaited and does not set IsLoading. Until it completes no category
        // can be chosen, so CanSave stays false.
        _ = LoadCategoriesAsync();
    }

    private async Task LoadCategoriesAsync()
    {
        try
        {
            var items = await _mediator.Send(new GetAllCategoriesQuery(_businessId));
            Categories.Clear();
            foreach (var c in items) Categories.Add(c);
            // On edit the stored category is reselected. If it is no longer in the list, the
            // selection stays null and the user must pick again.
            if (_initialCategoryId is Guid id)
                SelectedCategory = Categories.FirstOrDefault(c => c.Id == id);
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    partial void OnNameChanged(string value)
    {
        // Derives the slug while it is untouched or blank. Setting Slug runs OnSlugChanged, which
        // marks it touched, so the flag is reset right after. Example: if a user clears an edited
        // slug and then retypes the name, the slug is derived again and automatic mode resumes.
        if (!_slugTouched || string.IsNullOrWhiteSpace(Slug))
        {
            Slug = Slugifier.Slugify(value);
            _slugTouched = false;
        }
    }

    /// <summary>
    /// Any change marks the slug touched, including the one made by OnNameChanged, which then
    /// resets the flag itself.
    /// </summary>
    partial void OnSlugChanged(string value) => _slugTouched = true;

    [RelayCommand]
    private async Task UploadHeroImageAsync()
    {
        // Hero images are cropped to 16:9. A null result means the pick or crop was cancelled, and
        // nothing changes.
        var bytes = CropImageWindow.PickAndCrop(16d / 9d);
        if (bytes is null) return;
        IsUploadingImage = true;
        ErrorMessage = string.Empty;
        // The returned path replaces the field at once, before any save, and the thumbnail follows
        // through the HeroImageUrl notification. On failure the previous path is kept.
        try { HeroImagePath = await _mediator.Send(new UploadWebCategoryMediaCommand(_businessId, bytes)); }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsUploadingImage = false; }
    }

    [RelayCommand]
    private async Task UploadCoverImageAsync()
    {
        // Covers are cropped to 4:3 and use their own upload command.
        var bytes = CropImageWindow.PickAndCrop(4d / 3d);
        if (bytes is null) return;
        IsUploadingImage = true;
        ErrorMessage = string.Empty;
        try { CoverImagePath = await _mediator.Send(new UploadWebCategoryCoverCommand(_businessId, bytes)); }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsUploadingImage = false; }
    }

    /// <summary>
    /// Removing only clears the path; nothing is sent until SaveAsync.
    /// </summary>
    [RelayCommand]
    private void RemoveHeroImage() => HeroImagePath = null;

    [RelayCommand]
    private void RemoveCoverImage() => CoverImagePath = null;

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Marks the form touched first so the error flags show on this attempt. Their
        // notifications are raised by hand because they are computed from _touched, which is not
        // observable.
        _touched = true;
        OnPropertyChanged(nameof(ShowNameError));
        OnPropertyChanged(nameof(ShowCategoryError));
        // Also stops a second save while one is running, since CanSave is false while IsLoading is
        // true.
        if (!CanSave) return;

        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Blank optional texts become null and the rest are trimmed. A blank slug is derived
            // from Name at save time.
            var input = new WebCategoryInput(
                SelectedCategory!.Id,
                Name.Trim(),
                string.IsNullOrWhiteSpace(Slug) ? Slugifier.Slugify(Name) : Slug.Trim(),
                Blank(Slogan), Blank(ShortDescription), Blank(LongDescription),
                Blank(HeroImagePath), Blank(HeroImageAlt), Blank(CoverImagePath),
                SelectedIcon?.Key, Blank(ColorHex), Blank(MetaTitle), Blank(MetaDescription),
                SortOrder);

            if (IsEditing)
                await _mediator.Send(new UpdateWebCategoryCommand(_editId!.Value, _businessId, _userId, input));
            else
                await _mediator.Send(new CreateWebCategoryCommand(_businessId, _userId, input));

            // Reached only on success. A failure keeps the form open with the message in
            // ErrorMessage.
            _onSaved(IsEditing);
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
    /// Example: "  x " becomes "x", and null, empty or whitespace-only text becomes null.
    /// </summary>
    private static string? Blank(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    [RelayCommand]
    private void Cancel() => _onCancelled();
}
