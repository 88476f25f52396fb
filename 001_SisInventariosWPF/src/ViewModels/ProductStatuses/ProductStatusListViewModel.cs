/*
 * Shows the current business's product statuses in a filtered view, swaps in an add or edit form,
 * and sends a delete command after a confirmation dialog. Every refresh goes through LoadAsync,
 * which refills the one source collection the view wraps; the constructor, navigation, deletion
 * and form saves all call it. A new form view model is built each time the form opens, with
 * callbacks that hide and clear it, and on save also reload and show a notice. Search changes
 * reapply the view filter and recount the label.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.ProductStatuses.DeleteProductStatus;
using SisInventarios.Application.UseCases.ProductStatuses.GetAllProductStatuses;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.ProductStatuses;

public partial class ProductStatusListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    /// <summary>
    /// This is the only store of rows, and StatusesView wraps it, so items are added here and not
    /// to the view. ResultLabel compares this count with the view's filtered count.
    /// </summary>
    private readonly ObservableCollection<ProductStatusDto> _source = new();
    public ListCollectionView StatusesView { get; }

    [ObservableProperty][NotifyPropertyChangedFor(nameof(IsListVisible))] private bool _isFormVisible;
    [ObservableProperty][NotifyPropertyChangedFor(nameof(ResultLabel), nameof(IsFiltered))] private string _searchText = string.Empty;
    [ObservableProperty][NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(ResultLabel))] private bool _isLoading;
    [ObservableProperty][NotifyPropertyChangedFor(nameof(HasErrorMessage))] private string _errorMessage = string.Empty;
    [ObservableProperty] private ProductStatusFormViewModel? _formViewModel;

    public ProductStatusListViewModel(IScopedMediator mediator, ISnackbarService snackbar, ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;

        StatusesView = new ListCollectionView(_source);
        StatusesView.Filter = FilterPredicate;

        // The load is started without being awaited. LoadAsync catches its own exceptions, so a
        // failure ends up in ErrorMessage instead of escaping the constructor.
        LoadAsync();
    }

    private bool FilterPredicate(object obj)
    {
        // A blank search passes every item, including items that are not DTOs.
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        if (obj is not ProductStatusDto dto) return false;

        // Every space-separated term must occur somewhere in the name, ignoring case, in any
        // order. For example, "ven  dido" matches "Vendido" because both "ven" and "dido" occur in
        // it. RemoveEmptyEntries keeps double spaces from adding an empty term.
        var terms = SearchText.Trim().ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);

        var name = dto.Name.ToLowerInvariant();
        return terms.All(t => name.Contains(t));
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // With no business the method returns early, leaving the existing rows in place. The
            // finally block still clears IsLoading.
            if (_currentUser.BusinessId is not { } businessId) return;

            var statuses = await _mediator.Send(new GetAllProductStatusesQuery(businessId));
            // The same collection is cleared and refilled rather than replaced, because
            // StatusesView is bound to this instance.
            _source.Clear();
            foreach (var s in statuses) _source.Add(s);
            // ResultLabel depends on item counts, and no property change reports those counts, so
            // it is raised by hand here.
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

    partial void OnSearchTextChanged(string value)
    {
        // Changing SearchText does not re-run the filter by itself. Refresh reapplies it before
        // the label reads StatusesView.Count.
        StatusesView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    public bool IsListVisible => !IsFormVisible;
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText);

    /// <summary>
    /// These flags are computed from the current user on each read, and nothing here raises change
    /// notifications for them.
    /// </summary>
    public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar", "Estado Producto");
    public bool CanEdit => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar", "Estado Producto");
    public bool CanDelete => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar", "Estado Producto");

    public string ResultLabel
    {
        get
        {
            if (IsLoading) return string.Empty;
            var total = _source.Count;
            var shown = StatusesView.Count;
            // Two of five shown gives "2 de 5 resultados", and one shown gives "1 de 5 resultado".
            // Unfiltered with no rows gives an empty label.
            if (IsFiltered) return $"{shown} de {total} resultado{(shown == 1 ? "" : "s")}";
            return total > 0 ? $"{total} estado{(total == 1 ? "" : "s")}" : string.Empty;
        }
    }

    [RelayCommand]
    private void New() => ShowForm(null);

    [RelayCommand]
    private void Edit(ProductStatusDto status) => ShowForm(status);

    [RelayCommand]
    private async Task DeleteAsync(ProductStatusDto status)
    {
        var dialog = new MessageBox
        {
            Title = "Desactivar estado",
            Content = $"¿Desactivar el estado \"{status.Name}\"?\n\nDejará de estar disponible. Los productos que lo tengan asignado no se verán afectados.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText = "Cancelar"
        };

        var result = await dialog.ShowDialogAsync();
        // Any result other than the primary button, including closing the dialog, cancels.
        if (result != Wpf.Ui.Controls.MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeleteProductStatusCommand(status.Id));
            // The list is reloaded before the notice appears. A reload failure goes to
            // ErrorMessage, not to the error snackbar, because LoadAsync catches its own
            // exceptions.
            await LoadAsync();
            _snackbar.Show(
                "Estado desactivado",
                $"\"{status.Name}\" fue desactivado correctamente.",
                Wpf.Ui.Controls.ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Checkmark24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show(
                "Error al eliminar",
                ex.Message,
                Wpf.Ui.Controls.ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24),
                TimeSpan.FromSeconds(4));
        }
    }

    private void ShowForm(ProductStatusDto? existing)
    {
        // Without a business id the form never opens.
        if (_currentUser.BusinessId is not { } businessId) return;

        FormViewModel = new ProductStatusFormViewModel(
            _mediator,
            businessId,
            existing,
            OnFormSaved,
            OnFormCancelled);

        IsFormVisible = true;
    }

    /// <summary>
    /// This is async void because it is passed as a plain callback. The form is hidden and released
    /// before the reload starts.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Estado actualizado" : "Estado creado",
            wasEditing ? "Los cambios fueron guardados correctamente." : "El estado fue registrado correctamente.",
            Wpf.Ui.Controls.ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.Edit24 : SymbolRegular.Add24),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// Each navigation triggers a fresh load, and the returned task is not awaited.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
