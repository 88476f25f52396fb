/*
 * Keeps the current business's payment methods, fetched through the mediator, in an in-memory
 * collection shown through a view that the search text filters. The list loads when the object is
 * built and again on every navigation. Deleting a method or saving the embedded form also reloads
 * the list before showing a notification. Each New or Edit builds a fresh form view model whose
 * callbacks return control here, and IsFormVisible switches between showing the list and the form.
 * The visibility flags and ResultLabel are derived from the loading state, the search text and the
 * two collection counts.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.PaymentMethods.DeletePaymentMethod;
using SisInventarios.Application.UseCases.PaymentMethods.GetAllPaymentMethods;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.PaymentMethods;

public partial class PaymentMethodListViewModel : ObservableObject, INavigationTarget
{
    // =========================================================================
    // Fuente de datos y vista filtrable
    // =========================================================================
    private readonly ObservableCollection<PaymentMethodDto> _source   = [];
    /// <summary>
    /// Wraps _source, so items are added to _source. The view applies FilterPredicate, and its
    /// Count includes only the items that pass the filter.
    /// </summary>
    public           ListCollectionView                     MethodsView { get; }

    // =========================================================================
    // Estado de filtrado y carga
    // =========================================================================
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    private PaymentMethodFormViewModel? _formViewModel;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    [NotifyPropertyChangedFor(nameof(IsFiltered))]
    private string _searchText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsListVisible   => !IsFormVisible;
    public bool IsNotLoading    => !IsLoading;
    public bool IsFiltered      => !string.IsNullOrWhiteSpace(SearchText);

    // =========================================================================
    // Permisos de acción
    // =========================================================================
    public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar",   "Formas de Pago");
    public bool CanEdit   => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar",    "Formas de Pago");
    public bool CanDelete => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar",  "Formas de Pago");

    // =========================================================================
    // Etiqueta de resultado
    // =========================================================================
    public string ResultLabel
    {
        get
        {
            // Returns nothing while loading, because _source is cleared and refilled during a load
            // and the counts would be shown partway through.
            if (IsLoading) return string.Empty;
            var total    = _source.Count;
            var filtered = MethodsView.Count;
            // For example, with 10 methods and a search matching 3, this gives "3 de 10
            // resultados"; a search matching 1 gives "1 de 10 resultado". With no search and no
            // items the label is empty.
            if (IsFiltered) return $"{filtered} de {total} resultado{(filtered == 1 ? "" : "s")}";
            return total == 0 ? string.Empty : $"{total} forma{(total == 1 ? "" : "s")} de pago";
        }
    }

    // =========================================================================
    // Servicios inyectados
    // =========================================================================
    private readonly IScopedMediator          _mediator;
    private readonly ISnackbarService         _snackbar;
    private readonly ICurrentUserService      _currentUser;

    // =========================================================================
    // Constructor
    // =========================================================================
    public PaymentMethodListViewModel(IScopedMediator mediator, ISnackbarService snackbar, ICurrentUserService currentUser)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _currentUser = currentUser;

        // The view and its filter are set up before LoadAsync starts, so the filter applies to
        // every item as it arrives.
        MethodsView         = new ListCollectionView(_source);
        MethodsView.Filter  = FilterPredicate;

        // The load is started but not awaited because a constructor cannot await. LoadAsync
        // catches its own exceptions and puts them in ErrorMessage.
        _ = LoadAsync();
    }

    // =========================================================================
    // Filtrado
    // =========================================================================
    partial void OnSearchTextChanged(string value)
    {
        // The view does not re-run the predicate on its own when SearchText changes, so Refresh is
        // needed for the list and the filtered Count in ResultLabel to follow the new text.
        MethodsView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    private bool FilterPredicate(object obj)
    {
        // A blank search shows every item.
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        if (obj is not PaymentMethodDto method) return false;

        // Every space-separated term must occur in the name or the description, ignoring case. For
        // example, "tar de" matches "Tarjeta de débito", but "tar xyz" matches nothing.
        var terms   = SearchText.Trim().ToLowerInvariant()
                          .Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name    = method.Name.ToLowerInvariant();
        // A null description counts as empty, so the name alone has to supply every term.
        var desc    = (method.Description ?? string.Empty).ToLowerInvariant();

        return terms.All(t => name.Contains(t) || desc.Contains(t));
    }

    // =========================================================================
    // Comandos CRUD
    // =========================================================================
    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading    = true;
        // Cleared at the start so that an earlier failure message disappears when the load is
        // retried.
        ErrorMessage = string.Empty;

        try
        {
            // With no business id the method returns and _source keeps its current items. The
            // finally block still sets IsLoading back to false.
            if (_currentUser.BusinessId is not { } businessId) return;

            var methods = await _mediator.Send(new GetAllPaymentMethodsQuery(businessId));

            // The whole contents are replaced, and each Add updates the filtered view.
            _source.Clear();
            foreach (var m in methods)
                _source.Add(m);

            // ResultLabel does not react to collection changes, so it is raised by hand once the
            // refill is complete.
            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex)
        {
            // If Send throws, _source keeps its previous items and the message appears through
            // HasErrorMessage.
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
    private void Edit(PaymentMethodDto method) => ShowForm(method);
    [RelayCommand]
    private async Task DeleteAsync(PaymentMethodDto method)
    {
        var messageBox = new MessageBox
        {
            Title             = "Desactivar forma de pago",
            Content           = $"¿Desactivar la forma de pago \"{method.Name}\"?\n\nNo estará disponible para nuevas ventas. Las facturas existentes no se verán afectadas.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText   = "Cancelar"
        };

        var result = await messageBox.ShowDialogAsync();
        // Any result other than the primary button cancels, including closing the dialog.
        if (result != MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeletePaymentMethodCommand(method.Id));
            // LoadAsync catches its own errors, so a failed reload sets ErrorMessage and the
            // success notification below is still shown.
            await LoadAsync();

            _snackbar.Show(
                title:      "Forma de pago eliminada",
                message:    $"\"{method.Name}\" fue eliminada correctamente.",
                appearance: ControlAppearance.Caution,
                icon:       new SymbolIcon(SymbolRegular.Checkmark24),
                timeout:    TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            // Failures of the delete command are reported here as a notification, not through
            // ErrorMessage.
            _snackbar.Show(
                title:      "Error al eliminar",
                message:    ex.Message,
                appearance: ControlAppearance.Danger,
                icon:       new SymbolIcon(SymbolRegular.ErrorCircle24),
                timeout:    TimeSpan.FromSeconds(4));
        }
    }

    // =========================================================================
    // Formulario embebido
    // =========================================================================
    private void ShowForm(PaymentMethodDto? existing)
    {
        // Without a business id the form is not opened, so New and Edit do nothing.
        if (_currentUser.BusinessId is not { } businessId) return;

        // A null existing method means the form creates a new one. The two callbacks are the only
        // way the form hands control back to this list.
        FormViewModel = new PaymentMethodFormViewModel(
            _mediator, businessId, existing,
            onSaved:     OnFormSaved,
            onCancelled: OnFormCancelled);
        IsFormVisible = true;
    }

    /// <summary>
    /// Declared async void so it can be used as the onSaved callback. The form is hidden before the
    /// reload, so the list is visible while it refreshes.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();

        var message = wasEditing
            ? "Los cambios fueron guardados correctamente."
            : "La forma de pago fue registrada correctamente.";
        var title   = wasEditing ? "Forma de pago actualizada" : "Forma de pago creada";
        var icon    = new SymbolIcon(wasEditing ? SymbolRegular.Edit20 : SymbolRegular.Save20);

        _snackbar.Show(
            title:      title,
            message:    message,
            appearance: ControlAppearance.Success,
            icon:       icon,
            timeout:    TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        // Only discards the form; the list is not reloaded because nothing was saved.
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// Reloads each time the page is shown. The returned task is not awaited.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
