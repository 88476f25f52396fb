/*
 * Shows the company list through a filtered view over a local collection that is refilled from the
 * mediator query on construction, on each navigation and after every save or delete. Typing in the
 * search box re-runs the filter and recomputes the result label. New and Edit build a fresh form
 * view model that hides the list and reports back through the saved or cancelled callbacks. Delete
 * asks for confirmation, sends the delete command, reloads and shows a snackbar.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Companies.DeleteBusiness;
using SisInventarios.Application.UseCases.Companies.GetAllBusinesses;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Companies;

public partial class BusinessListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    /// <summary>
    /// Backing collection that BusinessesView wraps; it is cleared and refilled in place rather
    /// than replaced, so the view and its filter stay attached.
    /// </summary>
    private readonly ObservableCollection<BusinessDto> _source = [];

    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    /// <summary>
    /// ResultLabel depends on this because it returns empty while a load is running.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(ResultLabel), nameof(IsFiltered))]
    private string _searchText = string.Empty;

    [ObservableProperty]
    private BusinessFormViewModel? _formViewModel;

    public ListCollectionView BusinessesView { get; }
    public bool IsListVisible  => !IsFormVisible;
    public bool IsNotLoading   => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText);

    /// <summary>
    /// Filtered example: 3 of 10 companies match, giving "3 de 10 resultados"; with 1 match the
    /// plural "s" is dropped. Without a search, 10 companies give "10 empresas" and 0 gives an
    /// empty label.
    /// </summary>
    public string ResultLabel
    {
        get
        {
            if (IsLoading) return string.Empty;
            int filtered = BusinessesView.Count;
            int total = _source.Count;
            if (IsFiltered) return $"{filtered} de {total} resultado{(filtered == 1 ? "" : "s")}";
            return total > 0 ? $"{total} empresa{(total == 1 ? "" : "s")}" : string.Empty;
        }
    }

    public BusinessListViewModel(IScopedMediator mediator, ISnackbarService snackbar)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        BusinessesView = new ListCollectionView(_source);
        BusinessesView.Filter = FilterPredicate;
        // The load task is not awaited; LoadAsync catches its own exceptions into ErrorMessage.
        LoadAsync();
    }

    partial void OnSearchTextChanged(string value)
    {
        // The predicate reads SearchText, so the view must be refreshed to re-filter, and the
        // label is raised afterwards so it reads the new filtered count.
        BusinessesView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    private bool FilterPredicate(object obj)
    {
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        if (obj is not BusinessDto b) return false;
        // Every word must match at least one field, and a field matches when it contains the word.
        // For example, "acme 2024" keeps a company named "Acme" only if its address or a date text
        // also contains "2024".
        var words    = SearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name    = b.Name.ToLowerInvariant();
        string address = b.Address?.ToLowerInvariant() ?? string.Empty;
        string dateNum = b.CreateDate?.ToString("dd/MM/yyyy")                                       ?? string.Empty;
        // Month-name text in the es-AR culture, lowercased, so searches by month name and year can
        // match.
        string dateMon = b.CreateDate?.ToString("MMMM yyyy", CultureInfo.GetCultureInfo("es-AR")).ToLowerInvariant() ?? string.Empty;
        return words.All(t => name.Contains(t) || address.Contains(t) || dateNum.Contains(t) || dateMon.Contains(t));
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            var data = await _mediator.Send(new GetAllBusinessesQuery());
            // The list is cleared only after the query succeeds, so a failed load keeps the
            // previous rows.
            _source.Clear();
            foreach (var item in data) _source.Add(item);
            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void New()
    {
        FormViewModel = new BusinessFormViewModel(_mediator, _snackbar, null, OnFormSaved, OnFormCancelled);
        IsFormVisible = true;
    }

    [RelayCommand]
    private void Edit(BusinessDto business)
    {
        FormViewModel = new BusinessFormViewModel(_mediator, _snackbar, business, OnFormSaved, OnFormCancelled);
        IsFormVisible = true;
    }

    [RelayCommand]
    private async Task DeleteAsync(BusinessDto business)
    {
        var dialog = new MessageBox
        {
            Title           = "Desactivar empresa",
            Content         = $"¿Desactivar la empresa \"{business.Name}\"?\n\nTodos sus usuarios, sucursales y datos dejarán de ser accesibles.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText   = "Cancelar",
        };
        // Any result other than the primary button, such as cancel or closing the dialog, leaves
        // the company untouched.
        if (await dialog.ShowDialogAsync(true) != Wpf.Ui.Controls.MessageBoxResult.Primary) return;
        try
        {
            await _mediator.Send(new DeleteBusinessCommand(business.Id));
            // LoadAsync handles its own errors, so this catch only sees failures from the delete
            // command.
            await LoadAsync();
            _snackbar.Show("Empresa eliminada", $"\"{business.Name}\" fue eliminada correctamente.",
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.Delete24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error al eliminar", ex.Message, ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }

    /// <summary>
    /// Passed to the form as a callback, so it is async void; wasEditing selects the title, message
    /// and icon.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        // Dropping the form view model makes the next New or Edit start from a new instance.
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Empresa actualizada" : "Empresa creada",
            wasEditing ? "Los cambios fueron guardados correctamente." : "La empresa fue registrada correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.Save24 : SymbolRegular.Add24),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// Reloads every time the screen is navigated to; the returned task is not awaited.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
