/*
 * Shows the branch-office list and switches between three panels: the list, the branch form and
 * the petty-cash editor. Branches are fetched through the mediator into a private collection. A
 * ListCollectionView wraps that collection and applies the search filter, and the UI binds to the
 * view. Each child view model receives callbacks that hide it and reload the list. For system
 * administrators, the business list loads first, and choosing a business is what starts the branch
 * load.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.DeleteBranchOffice;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Companies.GetAllBusinesses;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.BranchOffices;

public partial class BranchOfficeListViewModel : ObservableObject,
    SisInventarios.WPF.ViewModels.INavigationTarget
{
    // ── Source collection ──────────────────────────────────

    private readonly ObservableCollection<BranchOfficeDto> _source = new();
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;
    private int _loadVersion;

    /// <summary>
    /// UI-facing view over _source; its Count is the number of items left after filtering, and
    /// ResultLabel relies on that.
    /// </summary>
    public ListCollectionView BranchesView { get; }

    // ── Observable properties ──────────────────────────────

    [ObservableProperty]
    private ObservableCollection<BusinessDto> _businesses = new();

    /// <summary>
    /// Changing this runs OnSelectedBusinessChanged, which reloads the branches for the new
    /// business.
    /// </summary>
    [ObservableProperty]
    private BusinessDto? _selectedBusiness;

    /// <summary>
    /// This flag and IsSmallBoxEditing together choose the visible panel; the list shows only when
    /// both are false.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible), nameof(IsSmallBoxVisible))]
    private bool _isFormVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible), nameof(IsSmallBoxVisible))]
    private bool _isSmallBoxEditing;

    [ObservableProperty]
    private SmallBoxEditViewModel? _smallBoxViewModel;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    private BranchOfficeFormViewModel? _formViewModel;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel), nameof(IsFiltered))]
    private string _searchText = string.Empty;

    // ── Computed properties ────────────────────────────────

    public bool CanSelectBusiness => _currentUser.IsSysAdmin;

    /// <summary>
    /// System administrators pass every check; other users need the named action granted on the
    /// "Sucursales" module.
    /// </summary>
    public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar", "Sucursales");
    public bool CanEdit   => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar",  "Sucursales");
    public bool CanDelete => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar","Sucursales");

    public bool IsListVisible     => !IsFormVisible && !IsSmallBoxEditing;
    public bool IsSmallBoxVisible => IsSmallBoxEditing;
    public bool IsNotLoading   => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered     => !string.IsNullOrWhiteSpace(SearchText);

    public string ResultLabel
    {
        get
        {
            // An empty label during loading avoids showing counts from a half-filled list.
            // Examples: filtered with 2 of 5 shown gives "2 de 5 resultados", unfiltered with 1
            // gives "1 sucursal", 3 gives "3 sucursales", and 0 gives an empty label.
            if (IsLoading) return string.Empty;
            var total    = _source.Count;
            var visible  = BranchesView.Count;
            if (IsFiltered) return $"{visible} de {total} resultado{(visible == 1 ? "" : "s")}";
            return total == 0 ? string.Empty : $"{total} sucursal{(total == 1 ? "" : "es")}";
        }
    }

    // ── Constructor ────────────────────────────────────────

    public BranchOfficeListViewModel(IScopedMediator mediator, ISnackbarService snackbar, ICurrentUserService currentUser)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _currentUser = currentUser;
        // The filter is set before any data arrives, so every added branch goes through
        // FilterPredicate. InitAsync is not awaited, so the constructor returns before loading
        // finishes and errors reach the UI through ErrorMessage.
        BranchesView = new ListCollectionView(_source) { Filter = FilterPredicate };
        InitAsync();
    }

    private async Task InitAsync()
    {
        // Non-administrators never get the business list; their branches are loaded scoped to
        // their own BusinessId.
        if (!_currentUser.IsSysAdmin)
        {
            await LoadBranchesAsync();
            return;
        }

        try
        {
            var businesses = await _mediator.Send(new GetAllBusinessesQuery());
            Businesses = new ObservableCollection<BusinessDto>(businesses);

            // Pre-seleccionar la empresa del usuario o la primera disponible
            var target = _currentUser.BusinessId.HasValue
                ? Businesses.FirstOrDefault(b => b.Id == _currentUser.BusinessId!.Value)
                  ?? Businesses.FirstOrDefault()
                : Businesses.FirstOrDefault();
            // The assignment triggers the reload through the partial change method. If no
            // businesses came back, target is null, and that method then loads nothing.
            SelectedBusiness = target;
            // OnSelectedBusinessChanged es síncrono → llama LoadBranchesAsync() en fire-and-forget
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error al cargar empresas: {ex.Message}";
        }
    }

    private bool FilterPredicate(object obj)
    {
        // An empty or blank search lets every item through.
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        if (obj is not BranchOfficeDto b) return false;

        // The search is an AND over space-separated terms, and each term may match any field. For
        // example, "centro 2023" matches a branch whose address contains "centro" and whose create
        // date text holds "2023".
        var terms = SearchText.Trim().ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);

        var name    = b.Name.ToLowerInvariant();
        var address = b.Address?.ToLowerInvariant() ?? string.Empty;
        var phone   = b.Phone?.ToLowerInvariant()   ?? string.Empty;
        var dateNum = b.CreateDate?.ToString("dd/MM/yyyy") ?? string.Empty;
        // The month name is formatted in es-AR and lowercased, so a term such as a Spanish month
        // name matches the creation month.
        var dateMon = b.CreateDate?.ToString("MMMM yyyy", System.Globalization.CultureInfo.GetCultureInfo("es-AR")).ToLowerInvariant() ?? string.Empty;

        return terms.All(t =>
            name.Contains(t) || address.Contains(t) || phone.Contains(t) || dateNum.Contains(t) || dateMon.Contains(t));
    }

    // ── Commands ───────────────────────────────────────────

    [RelayCommand]
    private async Task LoadBranchesAsync()
    {
        // Setting IsLoading also refreshes IsNotLoading and blanks ResultLabel until the finally
        // block resets it.
        var version = ++_loadVersion;
        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            // The selected business is used when there is one. With no selection, administrators
            // send null and other users send their own BusinessId.
            var branches = await _mediator.Send(new GetAllBranchOfficesQuery(SelectedBusiness?.Id ?? (_currentUser.IsSysAdmin ? null : _currentUser.BusinessId)));
            if (version != _loadVersion) return;
            // Every Add raises a collection change, so the view filters each new item as it
            // arrives.
            _source.Clear();
            foreach (var b in branches)
                _source.Add(b);
            // Changes to the collection do not notify ResultLabel, so it is raised by hand after
            // the refill.
            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex)
        {
            if (version == _loadVersion) ErrorMessage = ex.Message;
        }
        finally
        {
            if (version == _loadVersion) IsLoading = false;
        }
    }

    [RelayCommand]
    private void EditSmallBox(BranchOfficeDto branch)
    {
        // Branches without a petty-cash box are ignored, so no editor opens for them.
        if (!branch.SmallBoxId.HasValue) return;

        // A missing balance starts the editor at 0. The save callback only notifies; closing the
        // editor and reloading happen in the cancel callback.
        SmallBoxViewModel = new SmallBoxEditViewModel(
            _mediator,
            _currentUser,
            branch.Name,
            branch.SmallBoxId.Value,
            branch.SmallBoxAmount ?? 0,
            newBalance => OnSmallBoxSaved(branch, newBalance),
            OnSmallBoxCancelled);

        IsSmallBoxEditing = true;
    }

    /// <summary>
    /// The editor stays open after a movement, and the list balance refreshes only once the editor
    /// is closed.
    /// </summary>
    private void OnSmallBoxSaved(BranchOfficeDto branch, decimal newBalance)
    {
        _snackbar.Show(
            "Movimiento registrado",
            $"Nuevo saldo de \"{branch.Name}\": {newBalance:N2}",
            ControlAppearance.Success,
            new SymbolIcon(SymbolRegular.CheckmarkCircle24),
            TimeSpan.FromSeconds(3));
    }

    private void OnSmallBoxCancelled()
    {
        IsSmallBoxEditing = false;
        SmallBoxViewModel = null;
        // The reload is not awaited; its errors land in ErrorMessage.
        LoadBranchesAsync(); // refresca la lista para reflejar el nuevo saldo
    }

    [RelayCommand]
    private void New()
    {
        // A null branch puts the form in create mode, with the currently selected business passed
        // in.
        FormViewModel = new BranchOfficeFormViewModel(_mediator, _currentUser, SelectedBusiness, null, OnFormSaved, OnFormCancelled);
        IsFormVisible = true;
    }

    [RelayCommand]
    private void Edit(BranchOfficeDto branch)
    {
        // Passing the branch opens the same form in edit mode.
        FormViewModel = new BranchOfficeFormViewModel(_mediator, _currentUser, SelectedBusiness, branch, OnFormSaved, OnFormCancelled);
        IsFormVisible = true;
    }

    [RelayCommand]
    private async Task DeleteAsync(BranchOfficeDto branch)
    {
        var dialog = new MessageBox
        {
            Title             = "Desactivar sucursal",
            Content           = $"¿Desactivar la sucursal \"{branch.Name}\"?\n\nDejará de aparecer en el sistema. El inventario y datos existentes quedarán guardados.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText   = "Cancelar"
        };

        var result = await dialog.ShowDialogAsync();
        // Closing or cancelling the dialog leaves the branch untouched.
        if (result != MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeleteBranchOfficeCommand(branch.Id));
            // The reload is awaited before the notice is shown. LoadBranchesAsync catches its own
            // errors, so a failed reload still shows the success snackbar while ErrorMessage is
            // set.
            await LoadBranchesAsync();
            _snackbar.Show(
                "Sucursal eliminada",
                $"\"{branch.Name}\" fue eliminada correctamente.",
                ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Delete24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            // A failure in the delete command skips the reload, so the list stays as it was.
            _snackbar.Show(
                "Error al eliminar",
                ex.Message,
                ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24),
                TimeSpan.FromSeconds(4));
        }
    }

    /// <summary>
    /// Declared async void because it is handed to the form as a plain callback. The form is hidden
    /// before the reload, and wasEditing picks the title, message and icon.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadBranchesAsync();
        _snackbar.Show(
            wasEditing ? "Sucursal actualizada" : "Sucursal creada",
            wasEditing ? "Los cambios fueron guardados correctamente." : "La sucursal fue registrada correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.CheckmarkCircle24 : SymbolRegular.Add24),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// A null selection is ignored, so the previously loaded branches remain shown.
    /// </summary>
    partial void OnSelectedBusinessChanged(BusinessDto? value)
    {
        if (value is null) return;
        // Not awaited, because this partial method is synchronous.
        LoadBranchesAsync();
    }

    partial void OnSearchTextChanged(string value)
    {
        // Refresh reruns FilterPredicate over all items. ResultLabel is raised afterwards because
        // the visible count changed.
        BranchesView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    /// <summary>
    /// Reloads the list every time the page is navigated to, through the generated command, so the
    /// command's running state tracks the load.
    /// </summary>
    public void OnNavigatedTo() => LoadBranchesCommand.ExecuteAsync(null);
}
