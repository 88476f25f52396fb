/*
 * Drives the role list screen: it loads the roles of the current user's business through the
 * mediator into a private collection and shows them through a filtered view. It also switches
 * between the list, a role form and a permissions panel. Two visibility flags decide which panel
 * is shown. The child view models are created on demand and given callbacks that hide them again
 * and, after a save, reload the list. Permission checks gate each action, and finished operations
 * report through the snackbar.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Roles.DeleteRole;
using SisInventarios.Application.UseCases.Roles.GetAllRoles;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Roles;

public partial class RoleListViewModel : ObservableObject, INavigationTarget
{
    /// <summary>
    /// Backing store for the loaded roles; only LoadAsync changes its contents, and RolesView wraps
    /// it so filtering never alters the data.
    /// </summary>
    private readonly ObservableCollection<RoleDto> _source = new();

    /// <summary>
    /// Showing the form or the permissions panel hides the list, because IsListVisible needs both
    /// flags false.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isPermissionsVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    [NotifyPropertyChangedFor(nameof(IsFiltered))]
    private string _searchText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    private RoleFormViewModel? _formViewModel;

    [ObservableProperty]
    private RolePermissionsViewModel? _permissionsViewModel;

    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    public ListCollectionView RolesView { get; }

    public RoleListViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _currentUser = currentUser;

        RolesView = new ListCollectionView(_source);
        // The filter is attached before the first load, so the roles that arrive from the query
        // are filtered at once.
        RolesView.Filter = RoleFilterPredicate;

        // The initial load is not awaited; LoadAsync catches its own exceptions into ErrorMessage.
        _ = LoadAsync();
    }

    private bool RoleFilterPredicate(object obj)
    {
        // An empty or blank search lets every item through, before the type check runs.
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        if (obj is not RoleDto r) return false;

        // Every space-separated term must appear, ignoring case, in the name or the description;
        // for example "adm ven" matches name "Administrador" with description "Ventas", but not a
        // role whose text lacks "ven".
        var terms = SearchText.Trim().ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = r.Name.ToLowerInvariant();
        var desc = r.Description?.ToLowerInvariant() ?? string.Empty;

        return terms.All(t => name.Contains(t) || desc.Contains(t));
    }

    partial void OnSearchTextChanged(string value)
    {
        // The view is refreshed first, so RolesView.Count already reflects the new search when
        // ResultLabel is read.
        RolesView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    public bool IsListVisible => !IsFormVisible && !IsPermissionsVisible;
    public bool IsNotLoading   => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered     => !string.IsNullOrWhiteSpace(SearchText);

    public bool CanCreate            => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar",  "Roles de Usuario");
    public bool CanEdit              => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar",   "Roles de Usuario");
    public bool CanDelete            => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar", "Roles de Usuario");
    /// <summary>
    /// Managing permissions uses the same edit action as CanEdit.
    /// </summary>
    public bool CanManagePermissions => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar",   "Roles de Usuario");

    public string ResultLabel
    {
        get
        {
            if (IsLoading) return string.Empty;
            var total    = _source.Count;
            var filtered = RolesView.Count;
            // With 3 of 10 roles matching this gives "3 de 10 resultados", and with 1 match it
            // gives "1 de 10 resultado".
            if (IsFiltered) return $"{filtered} de {total} resultado{(filtered == 1 ? "" : "s")}";
            // Without a search, 1 role gives "1 rol" and 5 give "5 roles"; an empty list shows no
            // label.
            return total > 0 ? $"{total} rol{(total == 1 ? "" : "es")}" : string.Empty;
        }
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            // Without a business id the method returns early, the list keeps its old contents and
            // finally still clears IsLoading.
            if (_currentUser.BusinessId is not Guid companyId) return;
            var roles = await _mediator.Send(new GetAllRolesQuery(companyId));
            _source.Clear();
            foreach (var r in roles) _source.Add(r);
            // ResultLabel does not follow collection changes, so it is raised by hand after the
            // refill.
            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void New() => ShowForm(existing: null);

    [RelayCommand]
    private void Edit(RoleDto role) => ShowForm(role);

    [RelayCommand]
    private async Task DeleteAsync(RoleDto role)
    {
        var confirm = new Wpf.Ui.Controls.MessageBox
        {
            Title           = "Desactivar rol",
            Content         = $"¿Desactivar el rol \"{role.Name}\"?\n\nEl rol dejará de aparecer en el sistema y los usuarios asignados a él perderán sus permisos de acceso.",
            PrimaryButtonText  = "Desactivar",
            CloseButtonText    = "Cancelar",
        };

        var result = await confirm.ShowDialogAsync();
        // Any result other than the primary button, including closing the dialog, cancels the
        // deactivation.
        if (result != MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeleteRoleCommand(role.Id));
            // LoadAsync handles its own errors, so the success notice is shown even when the
            // reload fails.
            await LoadAsync();
            _snackbar.Show("Rol desactivado", $"\"{role.Name}\" fue desactivado. Los usuarios asignados ya no tendrán ese rol.",
                ControlAppearance.Caution, new SymbolIcon(SymbolRegular.Info24), TimeSpan.FromSeconds(4));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error al eliminar", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }

    [RelayCommand]
    private void ManagePermissions(RoleDto role)
    {
        // A new panel view model is built each time it opens; the close callback hides the panel
        // and drops the instance.
        PermissionsViewModel = new RolePermissionsViewModel(
            _mediator, _snackbar, role.Id, role.Name,
            onBack: OnPermissionsClosed);
        IsPermissionsVisible = true;
    }

    private void ShowForm(RoleDto? existing)
    {
        // If the user has no business id, no form opens and no message is shown.
        if (_currentUser.BusinessId is not Guid companyId) return;
        FormViewModel = new RoleFormViewModel(_mediator, companyId, existing,
            onSave:   OnFormSaved,
            onCancel: OnFormCancelled);
        IsFormVisible = true;
    }

    /// <summary>
    /// Runs as the form's save callback, so the form is hidden and released before the reload, and
    /// the notice is shown only after the reload finishes.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Rol actualizado" : "Rol creado",
            wasEditing ? "Los cambios fueron guardados correctamente." : "El rol fue registrado correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.Edit24 : SymbolRegular.Add24),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    private void OnPermissionsClosed()
    {
        IsPermissionsVisible = false;
        PermissionsViewModel = null;
    }

    public void OnNavigatedTo()
    {
        // Runs the generated load command without awaiting it, so the list is reloaded each time
        // the screen is navigated to.
        LoadCommand.ExecuteAsync(null);
    }
}
