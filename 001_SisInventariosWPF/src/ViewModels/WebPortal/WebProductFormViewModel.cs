/*
 * Backs the form that creates or edits a web product: the web category and the core product (limited to the core
 * category the web category publishes) with an optional status price, texts and slug, web and offer prices, badge,
 * SEO fields, technical specs, related products and, once the product exists, its picture gallery. The pickers load
 * in the background from the constructor; in edit mode the specs, related ids and gallery are fetched too. SaveAsync
 * sends the update or create command with the specs and related ids and reports through onSaved. Gallery commands
 * hit the mediator at once and reload the pictures.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Products.GetAllProducts;
using SisInventarios.Application.UseCases.Web.WebBadges.GetAllWebBadgesAdmin;
using SisInventarios.Application.UseCases.Web.WebCategories.GetAllWebCategories;
using SisInventarios.Application.UseCases.Web.WebProducts.CreateWebProduct;
using SisInventarios.Application.UseCases.Web.WebProducts.DeleteProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.GetProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductOptions;
using SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductRelatedIds;
using SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductSpecs;
using SisInventarios.Application.UseCases.Web.WebProducts.ReorderProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.SetMainProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.UpdateWebProduct;
using SisInventarios.Application.UseCases.Web.WebProducts.UploadProductMedia;
using SisInventarios.WPF.Common;
using SisInventarios.WPF.Views.WebPortal;

namespace SisInventarios.WPF.ViewModels.WebPortal;

/// <summary>Producto web que se puede marcar como relacionado.</summary>
public partial class WebRelatedOptionRow : ObservableObject
{
    public Guid Id { get; init; }
    public string Name { get; init; } = string.Empty;
    public string WebCategoryName { get; init; } = string.Empty;
    /// <summary>
    /// Observable so a ticked checkbox is reflected here; LoadAsync presets it from the saved
    /// related ids, and SaveAsync sends the Id of every row where it is true.
    /// </summary>
    [ObservableProperty] private bool _isSelected;
}

public partial class WebProductFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly Guid _businessId;
    private readonly Guid _userId;
    /// <summary>
    /// Set only from existing.Id. Whether it has a value decides edit mode, the loading of specs,
    /// related ids and media, and whether the gallery commands do anything.
    /// </summary>
    private readonly Guid? _editId;
    /// <summary>
    /// Kept after the constructor so LoadAsync can reselect the saved badge, category, product and
    /// status price once the pickers are filled.
    /// </summary>
    private readonly WebProductDto? _existing;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;
    /// <summary>
    /// Whole product catalog of the business, loaded once. OnSelectedWebCategoryChanged filters it
    /// into Products each time the web category changes.
    /// </summary>
    private List<ProductDto> _allProducts = [];
    /// <summary>
    /// True once the slug no longer follows the name. That is from the start in edit mode, or after
    /// Slug changes through anything other than OnNameChanged.
    /// </summary>
    private bool _slugTouched;
    /// <summary>
    /// Stays false until the first save attempt, so the Show*Error flags keep required-field
    /// messages hidden on a fresh form.
    /// </summary>
    private bool _touched;

    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar producto web" : "Nuevo producto web";
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool ShowNameError => _touched && string.IsNullOrWhiteSpace(Name);
    public bool ShowCategoryError => _touched && SelectedWebCategory is null;
    public bool ShowProductError => _touched && SelectedProduct is null;
    /// <summary>
    /// IsLoading is part of the rule, so a second save cannot start while one is still running.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && SelectedWebCategory is not null
                           && SelectedProduct is not null && !IsLoading;

    // ── Selectores ────────────────────────────────────────────────────────────

    public ObservableCollection<WebCategoryDto> WebCategories { get; } = [];
    public ObservableCollection<ProductDto> Products { get; } = [];
    public ObservableCollection<ProductStatusPriceDto> StatusPrices { get; } = [];
    public ObservableCollection<WebBadgeDto> Badges { get; } = [];

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(ShowCategoryError))]
    private WebCategoryDto? _selectedWebCategory;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(ShowProductError))]
    private ProductDto? _selectedProduct;

    [ObservableProperty] private ProductStatusPriceDto? _selectedStatusPrice;
    [ObservableProperty] private WebBadgeDto? _selectedBadge;

    // ── Campos ────────────────────────────────────────────────────────────────

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(ShowNameError))]
    private string _name = string.Empty;

    [ObservableProperty] private string _slug = string.Empty;
    [ObservableProperty] private string? _slogan;
    [ObservableProperty] private string? _shortDescription;
    [ObservableProperty] private string? _longDescription;
    [ObservableProperty] private string _webPrice = string.Empty;
    [ObservableProperty] private string _offerPrice = string.Empty;
    [ObservableProperty] private DateTime? _offerStartDate;
    [ObservableProperty] private DateTime? _offerEndDate;
    [ObservableProperty] private string? _offerLabel;
    [ObservableProperty] private bool _isFeatured;
    [ObservableProperty] private string? _metaTitle;
    [ObservableProperty] private string? _metaDescription;
    [ObservableProperty] private int _sortOrder;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave), nameof(IsNotLoading))]
    private bool _isLoading;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    // ── Especificaciones y relacionados ───────────────────────────────────────

    public ObservableCollection<WebSpecRow> Specs { get; } = [];
    public ObservableCollection<WebRelatedOptionRow> RelatedOptions { get; } = [];

    // ── Galería ───────────────────────────────────────────────────────────────

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasMedia))]
    private ObservableCollection<WebProductMediaDto> _mediaItems = [];

    public bool HasMedia => MediaItems.Count > 0;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(UploadImageCommand))]
    private string _newImageAltText = string.Empty;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(UploadImageCommand))]
    private bool _isUploadingImage;

    /// <summary>
    /// Uploads need a stored product id, so this is false for new products. The alt text is
    /// required, and both it and IsUploadingImage re-evaluate the command through
    /// NotifyCanExecuteChangedFor.
    /// </summary>
    private bool CanUploadImage() => IsEditing && !IsUploadingImage && !string.IsNullOrWhiteSpace(NewImageAltText);

    public WebProductFormViewModel(
        IScopedMediator mediator,
        Guid businessId,
        Guid userId,
        WebProductDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _businessId = businessId;
        _userId = userId;
        _existing = existing;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        if (existing is not null)
        {
            // Backing fields are written directly, so OnNameChanged and OnSlugChanged do not run
            // here and the stored slug is kept as it is.
            _editId = existing.Id;
            _name = existing.Name;
            _slug = existing.Slug;
            _slogan = existing.Slogan;
            _shortDescription = existing.ShortDescription;
            _longDescription = existing.LongDescription;
            // Prices are shown with invariant culture; for example, 12.5 becomes "12.5", which
            // TryParsePrice reads back unchanged.
            _webPrice = existing.WebPrice?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            _offerPrice = existing.OfferPrice?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            _offerStartDate = existing.OfferStartDate;
            _offerEndDate = existing.OfferEndDate;
            _offerLabel = existing.OfferLabel;
            _isFeatured = existing.IsFeatured;
            _metaTitle = existing.MetaTitle;
            _metaDescription = existing.MetaDescription;
            _sortOrder = existing.SortOrder;
            // Marks the saved slug as the user's own, so later name edits leave it alone unless
            // the slug is cleared.
            _slugTouched = true;
        }

        // Not awaited: the constructor returns before the pickers are filled, and LoadAsync
        // reports its own errors through ErrorMessage.
        _ = LoadAsync();
    }

    private async Task LoadAsync()
    {
        try
        {
            // The queries run one after another. A failure in any of them skips the rest of this
            // block, but the gallery is still loaded after the catch.
            var categories = await _mediator.Send(new GetAllWebCategoriesQuery(_businessId));
            _allProducts = (await _mediator.Send(new GetAllProductsQuery(_businessId))).ToList();
            var badges = await _mediator.Send(new GetAllWebBadgesAdminQuery(_businessId));
            var options = await _mediator.Send(new GetWebProductOptionsQuery(_businessId, _editId));

            // Inactive badges are hidden except the one the edited product already carries, so
            // reopening it keeps its badge in the picker.
            foreach (var b in badges.Where(b => b.IsActive || b.Id == _existing?.IdWebBadge)) Badges.Add(b);
            foreach (var c in categories) WebCategories.Add(c);

            // Stays empty for a new product, so no related option starts ticked.
            IReadOnlyList<Guid> relatedIds = [];
            if (_editId is Guid id)
            {
                relatedIds = await _mediator.Send(new GetWebProductRelatedIdsQuery(id));
                var specs = await _mediator.Send(new GetWebProductSpecsQuery(id));
                // Specs are listed by their stored SortOrder, and a null label or value becomes an
                // empty string for editing.
                foreach (var s in specs.OrderBy(s => s.SortOrder))
                    Specs.Add(new WebSpecRow(s.Label ?? string.Empty, s.Value ?? string.Empty));
            }
            foreach (var o in options)
                RelatedOptions.Add(new WebRelatedOptionRow
                {
                    Id = o.Id, Name = o.Name, WebCategoryName = o.WebCategoryName,
                    IsSelected = relatedIds.Contains(o.Id),
                });

            if (_existing is not null)
            {
                SelectedBadge = Badges.FirstOrDefault(b => b.Id == _existing.IdWebBadge);
                // Order matters here. Setting the category fills Products through
                // OnSelectedWebCategoryChanged, which must happen before the product lookup.
                // Setting the product nulls the status price, so that is restored last.
                SelectedWebCategory = WebCategories.FirstOrDefault(c => c.Id == _existing.IdWebCategory);
                SelectedProduct = Products.FirstOrDefault(p => p.Id == _existing.IdProduct);
                SelectedStatusPrice = StatusPrices.FirstOrDefault(p => p.Id == _existing.IdProductStatusPrice);
            }
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }

        await LoadMediaAsync();
    }

    partial void OnSelectedWebCategoryChanged(WebCategoryDto? value)
    {
        // Solo se ofrecen los productos de la categoría del core que publica la categoría web.
        var keep = SelectedProduct;
        Products.Clear();
        if (value is not null)
            foreach (var p in _allProducts.Where(p => p.CategoryId == value.IdCategory).OrderBy(p => p.Name))
                Products.Add(p);
        SelectedProduct = keep is not null ? Products.FirstOrDefault(p => p.Id == keep.Id) : null;
    }

    partial void OnSelectedProductChanged(ProductDto? value)
    {
        StatusPrices.Clear();
        if (value is not null)
            foreach (var sp in value.Prices) StatusPrices.Add(sp);
        // A different product has its own prices, so any earlier status price choice is dropped.
        SelectedStatusPrice = null;
        // Prefills the name from the core product only while the name is blank; that change in
        // turn drives the slug.
        if (value is not null && string.IsNullOrWhiteSpace(Name))
            Name = value.Name;
    }

    partial void OnNameChanged(string value)
    {
        // The slug is regenerated from the name while it is untouched or blank, so typing the name
        // letter by letter keeps rebuilding it.
        if (!_slugTouched || string.IsNullOrWhiteSpace(Slug))
        {
            Slug = Slugifier.Slugify(value);
            // Setting Slug above runs OnSlugChanged, which marks it touched. This resets the flag
            // so the slug keeps following the name.
            _slugTouched = false;
        }
    }

    /// <summary>
    /// Any change, including a user edit in the text box, stops the automatic slug until the slug
    /// is emptied.
    /// </summary>
    partial void OnSlugChanged(string value) => _slugTouched = true;

    [RelayCommand]
    private void AddSpec() => Specs.Add(new WebSpecRow());

    [RelayCommand]
    private void RemoveSpec(WebSpecRow row) => Specs.Remove(row);

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Turns on the validation display. The three error flags are computed properties, so they
        // are raised by hand here.
        _touched = true;
        OnPropertyChanged(nameof(ShowNameError));
        OnPropertyChanged(nameof(ShowCategoryError));
        OnPropertyChanged(nameof(ShowProductError));
        // If a required field is missing or a save is already running, nothing is sent and only
        // the error flags show.
        if (!CanSave) return;

        // Both prices are checked before anything is sent. An empty field counts as a valid null
        // price.
        if (!TryParsePrice(WebPrice, out var webPrice) || !TryParsePrice(OfferPrice, out var offerPrice))
        {
            ErrorMessage = "El precio ingresado no es válido.";
            return;
        }

        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Optional texts go through Blank, so whitespace-only fields are sent as null. An
            // empty slug falls back to a slug made from the name.
            var input = new WebProductInput(
                SelectedWebCategory!.Id,
                SelectedProduct!.Id,
                SelectedStatusPrice?.Id,
                Name.Trim(),
                string.IsNullOrWhiteSpace(Slug) ? Slugifier.Slugify(Name) : Slug.Trim(),
                Blank(Slogan), Blank(ShortDescription), Blank(LongDescription),
                webPrice, offerPrice, OfferStartDate, OfferEndDate, Blank(OfferLabel),
                SelectedBadge?.Id, IsFeatured, Blank(MetaTitle), Blank(MetaDescription), SortOrder);

            // Rows with both label and value blank are dropped, and index i is taken after
            // filtering, so the order has no gaps. For example, rows A, (blank), B are sent as
            // A=0, B=1.
            var specs = Specs
                .Where(s => !string.IsNullOrWhiteSpace(s.Label) || !string.IsNullOrWhiteSpace(s.Value))
                .Select((s, i) => new WebProductSpecInput(s.Label.Trim(), s.Value.Trim(), string.Empty, i))
                .ToList();
            // The full list of ticked ids is sent, not a difference from the ids preselected by
            // LoadAsync.
            var related = RelatedOptions.Where(o => o.IsSelected).Select(o => o.Id).ToList();

            if (IsEditing)
                await _mediator.Send(new UpdateWebProductCommand(_editId!.Value, _businessId, _userId, input, specs, related));
            else
                await _mediator.Send(new CreateWebProductCommand(_businessId, _userId, input, specs, related));

            // The flag tells the caller whether this was an update or a new product. It is not
            // reached when the command throws.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // When the exception wraps another, the inner message is shown instead of the outer
            // one.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs on success and failure alike, so CanSave becomes true again.
            IsLoading = false;
        }
    }

    private static bool TryParsePrice(string text, out decimal? value)
    {
        value = null;
        // Empty or whitespace text is a valid absence of price: the method returns true with a
        // null value.
        if (string.IsNullOrWhiteSpace(text)) return true;
        // The comma becomes a dot before parsing with invariant culture. So "12,50" gives 12.50,
        // while "1.234,50" turns into "1.234.50" and is rejected.
        if (!decimal.TryParse(text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var v))
            return false;
        value = v;
        return true;
    }

    private static string? Blank(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    // ── Galería ───────────────────────────────────────────────────────────────

    private async Task LoadMediaAsync()
    {
        // New products have no id yet, so the gallery stays empty.
        if (_editId is not { } id) return;
        try
        {
            var items = await _mediator.Send(new GetProductMediaQuery(id));
            // A new collection is assigned rather than filled in place, so the MediaItems setter
            // raises HasMedia.
            MediaItems = new ObservableCollection<WebProductMediaDto>(items);
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    [RelayCommand(CanExecute = nameof(CanUploadImage))]
    private async Task UploadImageAsync()
    {
        // Repeats the CanExecute conditions, since the method can still run without going through
        // the command check.
        if (_editId is not { } id || string.IsNullOrWhiteSpace(NewImageAltText)) return;
        // A ratio of 1 asks the crop window for a square crop. Null means the user cancelled
        // either dialog.
        var bytes = CropImageWindow.PickAndCrop(1d);
        if (bytes is null) return;

        IsUploadingImage = true;
        ErrorMessage = string.Empty;
        try
        {
            await _mediator.Send(new UploadProductMediaCommand(id, bytes, NewImageAltText.Trim()));
            // Clearing the alt text disables the command again until a text is typed for the next
            // image.
            NewImageAltText = string.Empty;
            await LoadMediaAsync();
        }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsUploadingImage = false; }
    }

    [RelayCommand]
    private async Task SetMainImageAsync(WebProductMediaDto media)
    {
        try
        {
            // Only the media id is sent; the reload brings back the server's view of which picture
            // is main.
            await _mediator.Send(new SetMainProductMediaCommand(media.Id));
            await LoadMediaAsync();
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    [RelayCommand]
    private async Task DeleteImageAsync(WebProductMediaDto media)
    {
        try
        {
            // After deleting, the gallery is reloaded from the server instead of the item being
            // removed locally.
            await _mediator.Send(new DeleteProductMediaCommand(media.Id));
            await LoadMediaAsync();
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    [RelayCommand]
    private Task MoveImageLeftAsync(WebProductMediaDto media) => MoveImageAsync(media, -1);

    [RelayCommand]
    private Task MoveImageRightAsync(WebProductMediaDto media) => MoveImageAsync(media, 1);

    private async Task MoveImageAsync(WebProductMediaDto media, int delta)
    {
        if (_editId is not { } id) return;
        // Example: with [A, B, C], moving B left gives oldIndex 1 and newIndex 0, so the list
        // becomes [B, A, C]. Moving A left gives -1 and nothing happens, as with a media item not
        // in the list.
        var oldIndex = MediaItems.IndexOf(media);
        var newIndex = oldIndex + delta;
        if (oldIndex < 0 || newIndex < 0 || newIndex >= MediaItems.Count) return;

        // The local list moves first, then the whole ordered id list is sent, not just the moved
        // pair.
        MediaItems.Move(oldIndex, newIndex);
        try
        {
            await _mediator.Send(new ReorderProductMediaCommand(id, MediaItems.Select(m => m.Id).ToList()));
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    /// <summary>
    /// Only notifies the owner; no field is reset and nothing is sent.
    /// </summary>
    [RelayCommand]
    private void Cancel() => _onCancelled();
}
