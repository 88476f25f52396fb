/*
 * Drives the category list screen. Categories for the current user's business are loaded into a
 * source collection, and a filtered collection view shows them to the UI. The same view model
 * hosts a form view model for create and edit. The form's callbacks hide it, reload the list and
 * show a snackbar. Deleting asks for confirmation, sends the command, reloads and reports the
 * result through a snackbar.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Categories.DeleteCategory;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Categories;

public partial class CategoryListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator    _mediator;
    private readonly ISnackbarService   _snackbar;
    private readonly ICurrentUserService _currentUser;
    /// <summary>
    /// Holds the full, unfiltered list. CategoriesView wraps it, so ResultLabel can compare the two
    /// counts.
    /// </summary>
    private readonly ObservableCollection<CategoryDto> _source = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    [NotifyPropertyChangedFor(nameof(IsFiltered))]
    private string _searchText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    private CategoryFormViewModel? _formViewModel;

    public CategoryListViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _currentUser = currentUser;

        CategoriesView = new ListCollectionView(_source);
        CategoriesView.Filter = FilterPredicate;

        // Loads as soon as the view model is built. OnNavigatedTo loads again on every visit.
        LoadAsync();
    }

    private bool FilterPredicate(object obj)
    {
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        if (obj is not CategoryDto c) return false;

        // Every space-separated word must appear in the name or the description, ignoring case.
        // For the search "caja roja", a category named "Caja" with description "tapa roja"
        // matches, but one that contains only "caja" does not.
        var tokens = SearchText.Trim().ToLowerInvariant()
                        .Split(' ', StringSplitOptions.RemoveEmptyEntries);

        var name = c.Name.ToLowerInvariant();
        var desc = c.Description?.ToLowerInvariant() ?? string.Empty;

        return tokens.All(t => name.Contains(t) || desc.Contains(t));
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading    = true;
        ErrorMessage = string.Empty;

        try
        {
            // With no business there is nothing to load. The early return still runs finally, so
            // IsLoading resets and the previous list stays as it was.
            if (_currentUser.BusinessId is not { } businessId) return;

            var categories = await _mediator.Send(new GetAllCategoriesQuery(businessId));
            _source.Clear();
            foreach (var c in categories)
                _source.Add(c);

            // Filling _source does not raise a ResultLabel change by itself, so the count label is
            // refreshed here explicitly.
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
    private void Edit(CategoryDto category) => ShowForm(category);

    [RelayCommand]
    private async Task DeleteAsync(CategoryDto category)
    {
        var dialog = new Wpf.Ui.Controls.MessageBox
        {
            Title             = "Desactivar categoría",
            Content           = $"¿Desactivar la categoría \"{category.Name}\"?\n\nDejará de aparecer en el sistema. Los productos asociados no se verán afectados.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText   = "Cancelar",
        };

        var result = await dialog.ShowDialogAsync();
        // Only the primary button goes ahead. Closing or cancelling the dialog leaves the category
        // untouched.
        if (result != MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeleteCategoryCommand(category.Id));
            // The list reloads before the snackbar, so the category is already gone when the
            // message appears. Failures go to a snackbar, not to ErrorMessage.
            await LoadAsync();

            _snackbar.Show(
                "Categoría eliminada",
                $"\"{category.Name}\" fue eliminada correctamente.",
                ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.Delete24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show(
                "Error al eliminar",
                ex.Message,
                ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.ErrorCircle24),
                TimeSpan.FromSeconds(4));
        }
    }

    private void ShowForm(CategoryDto? existing)
    {
        // With no current business, the form is not shown at all.
        if (_currentUser.BusinessId is not { } businessId) return;

        // A new form is built each time, so nothing from a previous edit carries over. Its two
        // callbacks are the only way it closes.
        FormViewModel = new CategoryFormViewModel(
            _mediator,
            businessId,
            existing,
            onSaved    : OnFormSaved,
            onCancelled: OnFormCancelled);

        IsFormVisible = true;
    }

    private async void OnFormSaved(bool wasEditing)
    {
        // The form is dismissed before reloading, so the list is visible again while it refreshes.
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Categoría actualizada" : "Categoría creada",
            wasEditing ? "Los cambios fueron guardados correctamente." : "La categoría fue registrada correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.Edit24 : SymbolRegular.Add24),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);

    partial void OnSearchTextChanged(string value)
    {
        // The view does not re-run its filter by itself, so it is refreshed on each change before
        // the count label is recomputed.
        CategoriesView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    public ListCollectionView CategoriesView { get; }

    public bool IsListVisible    => !IsFormVisible;
    public bool IsNotLoading     => !IsLoading;
    public bool HasErrorMessage  => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered       => !string.IsNullOrWhiteSpace(SearchText);
    /// <summary>
    /// A system administrator gets every action. Other users need the matching action on the
    /// "Categorias" module.
    /// </summary>
    public bool CanCreate        => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar", "Categorias");
    public bool CanEdit          => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar", "Categorias");
    public bool CanDelete        => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar", "Categorias");

    public string ResultLabel
    {
        get
        {
            // Blank while loading. With a filter, 2 matches out of 5 gives "2 de 5 resultados",
            // and exactly 1 match drops the "s". Without a filter, 0 gives blank, 1 gives "1
            // categoría" and 3 gives "3 categorías".
            if (IsLoading) return string.Empty;
            var total    = _source.Count;
            var filtered = CategoriesView.Count;
            if (IsFiltered)
                return $"{filtered} de {total} resultado{(filtered == 1 ? "" : "s")}";
            return total == 0 ? string.Empty : $"{total} categoría{(total == 1 ? "" : "s")}";
        }
    }
}
