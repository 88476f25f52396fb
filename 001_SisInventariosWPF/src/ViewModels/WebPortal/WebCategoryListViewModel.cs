/*
 * Backs the web-category screen for the current user's business. It loads categories through the
 * mediator into a private collection and shows them through a filtered view that follows the
 * search text. It switches between the list and a form view model, whose callbacks close the form
 * and reload the list. Publish, delete and layout saving send mediator requests and report the
 * outcome in a snackbar. Most actions return early when the user has no business id.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Configuration;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebCategories.DeleteWebCategory;
using SisInventarios.Application.UseCases.Web.WebCategories.GetAllWebCategories;
using SisInventarios.Application.UseCases.Web.WebCategories.GetWebCategoryLayout;
using SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryLayout;
using SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryPublished;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebCategoryListViewModel : ObservableObject, INavigationTarget
{
    /// <summary>
    /// Screen key passed to HasScreen; sys-admins get every action regardless.
    /// </summary>
    private const string Screen = "web_categorias";

    private readonly IScopedMediator _mediator;
    private readonly string          _mediaBaseUrl;
    private readonly string          _portalUrl;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    public ListCollectionView CategoriesView { get; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    private WebCategoryFormViewModel? _formViewModel;

    [ObservableProperty] private string _selectedLayout = "icons";
    public bool IsListVisible   => !IsFormVisible;
    public bool IsNotLoading    => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered      => !string.IsNullOrWhiteSpace(SearchText);

    public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasScreen(Screen);
    /// <summary>
    /// Edit and delete use the same permission rule as create.
    /// </summary>
    public bool CanEdit   => CanCreate;
    public bool CanDelete => CanCreate;

    /// <summary>
    /// Bound only through CategoriesView, so it is refilled in place rather than replaced, keeping
    /// the view attached.
    /// </summary>
    private readonly ObservableCollection<WebCategoryDto> _source = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    [NotifyPropertyChangedFor(nameof(IsFiltered))]
    private string _searchText = string.Empty;

    partial void OnSearchTextChanged(string value)
    {
        // Refresh re-runs FilterPredicate so the view's Count, which ResultLabel reads, matches
        // the new text.
        CategoriesView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    /// <summary>
    /// Splits the search into lowercase terms, and every term must appear in the name, slug or core
    /// category name, each in any field. For example, " Ropa  niño " gives ["ropa","niño"]; "Ropa
    /// Infantil" with slug "ropa-nino" fails on "niño" (ñ is not n). A blank search shows all
    /// items.
    /// </summary>
    private bool FilterPredicate(object obj)
    {
        if (string.IsNullOrWhiteSpace(SearchText))
            return true;
        if (obj is not WebCategoryDto cat)
            return false;

        var terms = SearchText.Trim().ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = cat.Name.ToLowerInvariant();
        var slug = cat.Slug.ToLowerInvariant();
        // A missing core category name becomes empty, so no term can match through it.
        var core = cat.CoreCategoryName?.ToLowerInvariant() ?? string.Empty;

        return terms.All(t => name.Contains(t) || slug.Contains(t) || core.Contains(t));
    }

    /// <summary>
    /// Empty while loading. For example, a filter showing 1 of 5 gives "1 de 5 resultado", and no
    /// filter with 3 items gives "3 categorías web". With no filter and no items it is empty.
    /// </summary>
    public string ResultLabel
    {
        get
        {
            if (IsLoading) return string.Empty;
            var total   = _source.Count;
            var visible = CategoriesView.Count;
            if (IsFiltered)
                return $"{visible} de {total} resultado{(visible == 1 ? "" : "s")}";
            return total > 0 ? $"{total} categoría{(total == 1 ? "" : "s")} web" : string.Empty;
        }
    }

    /// <summary>
    /// Value is what gets saved and sent in the preview URL. LoadLayoutAsync only accepts these
    /// three values.
    /// </summary>
    public IReadOnlyList<LayoutOption> LayoutOptions { get; } =
    [
        new("Lista (íconos)",       "icons"),
        new("Tarjetas — 1 columna", "cards1"),
        new("Tarjetas — 2 columnas","cards2"),
    ];

    public sealed record LayoutOption(string Display, string Value);

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public WebCategoryListViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser,
        IConfiguration configuration)
    {
        _mediator     = mediator;
        _snackbar     = snackbar;
        _currentUser  = currentUser;
        // Trailing slashes are trimmed so later concatenation adds exactly one "/". A missing base
        // URL becomes empty.
        _mediaBaseUrl = (configuration["Api:BaseUrl"]   ?? "").TrimEnd('/');
        _portalUrl    = (configuration["Api:PortalUrl"] ?? "https://portal.example").TrimEnd('/');
        CategoriesView = new ListCollectionView(_source) { Filter = FilterPredicate };
        // Both loads start without being awaited. LoadAsync reports its own errors in
        // ErrorMessage.
        LoadAsync();
        LoadLayoutAsync();
    }

    private async Task LoadLayoutAsync()
    {
        try
        {
            // Layout lookup failures are swallowed, leaving the default "icons".
            if (_currentUser.BusinessId is not Guid bizId) return;
            var layout = await _mediator.Send(new GetWebCategoryLayoutQuery(bizId));
            // Any other value, including null, falls back to "icons".
            SelectedLayout = layout is "cards1" or "cards2" ? layout : "icons";
        }
        catch { }
    }

    /// <summary>
    /// Opens the portal in the default browser with the current selection, even if it has not been
    /// saved.
    /// </summary>
    [RelayCommand]
    private void PreviewLayout()
        => Process.Start(new ProcessStartInfo(_portalUrl + "/?catLayout=" + SelectedLayout) { UseShellExecute = true });

    [RelayCommand]
    private async Task SaveLayoutAsync()
    {
        // Without a business the command does nothing and shows no message.
        if (_currentUser.BusinessId is not Guid bizId) return;
        try
        {
            await _mediator.Send(new SetWebCategoryLayoutCommand(bizId, _currentUser.UserId, SelectedLayout));
            _snackbar.Show("Diseño guardado", "El diseño de categorías se aplicó en el portal.",
                ControlAppearance.Success,
                new SymbolIcon(SymbolRegular.CheckmarkCircle24, 14),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message, ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24, 14), TimeSpan.FromSeconds(4));
        }
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        // Set before the business check so the finally block always clears it, even on the early
        // return that leaves the list unchanged.
        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            if (_currentUser.BusinessId is not Guid bizId) return;
            var items = await _mediator.Send(new GetAllWebCategoriesQuery(bizId));
            // Replaces the contents only after the query succeeds, so a failed load keeps the
            // previous items.
            _source.Clear();
            foreach (var c in items) _source.Add(c);
            OnPropertyChanged(nameof(ResultLabel));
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
    private void New() => ShowForm(null);

    [RelayCommand]
    private void Edit(WebCategoryDto category) => ShowForm(category);

    [RelayCommand]
    private async Task TogglePublishAsync(WebCategoryDto category)
    {
        try
        {
            // Sends the opposite of the DTO's current flag. Guid.Empty is sent when the user has
            // no business.
            await _mediator.Send(new SetWebCategoryPublishedCommand(
                category.Id,
                _currentUser.BusinessId ?? Guid.Empty,
                _currentUser.UserId,
                !category.IsPublished));
            await LoadAsync();
            // Derived from the same DTO value that was sent, so the message matches the requested
            // state.
            var nowPublished = !category.IsPublished;
            _snackbar.Show(
                nowPublished ? "Categoría publicada" : "Categoría despublicada",
                $"\"{category.Name}\" {(nowPublished ? "ya es visible en el portal." : "volvió a borrador.")}",
                nowPublished ? ControlAppearance.Success : ControlAppearance.Caution,
                new SymbolIcon(nowPublished ? SymbolRegular.Globe24 : SymbolRegular.Archive24, 14),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message, ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24, 14), TimeSpan.FromSeconds(4));
        }
    }

    [RelayCommand]
    private async Task DeleteAsync(WebCategoryDto category)
    {
        var dialog = new MessageBox
        {
            Title             = "Desactivar categoría web",
            Content           = $"¿Desactivar la categoría web \"{category.Name}\"?\n\nDejará de aparecer en el portal. Los productos web asociados tampoco se mostrarán. No afecta el catálogo interno.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText   = "Cancelar",
        };

        var result = await dialog.ShowDialogAsync(true);
        // Only the primary button continues. Cancel or closing the dialog leaves the category
        // untouched.
        if (result != MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeleteWebCategoryCommand(
                category.Id,
                _currentUser.BusinessId ?? Guid.Empty,
                _currentUser.UserId));
            // Reloads so the list reflects whatever the delete command left in the data.
            await LoadAsync();
            _snackbar.Show("Categoría web desactivada",
                $"\"{category.Name}\" fue desactivada correctamente.",
                ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Delete24, 14),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error al desactivar", ex.Message, ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24, 14), TimeSpan.FromSeconds(4));
        }
    }

    /// <summary>
    /// A null existing category means the form creates one. The two callbacks let the form close
    /// itself and trigger a reload.
    /// </summary>
    private void ShowForm(WebCategoryDto? existing)
    {
        if (_currentUser.BusinessId is not Guid bizId) return;

        FormViewModel = new WebCategoryFormViewModel(
            _mediator, bizId, _currentUser.UserId,
            _mediaBaseUrl, existing,
            OnFormSaved, OnFormCancelled);
        IsFormVisible = true;
    }

    /// <summary>
    /// Async void because it is passed as a plain callback. The form is hidden and dropped before
    /// the reload, and the snackbar only appears after the reload finishes.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Categoría web actualizada" : "Categoría web creada",
            wasEditing
                ? "Los cambios fueron guardados correctamente."
                : "La categoría web fue registrada como borrador.",
            ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.CheckmarkCircle24 : SymbolRegular.Add16, 14),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// Reloads on every navigation to the screen. The returned task is not awaited.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
