/*
 * Backs the form for creating or editing a role: name, description and the four role flags. The
 * constructor fills the fields from an existing role, or leaves them empty for a new one. Save
 * checks the name and sends an update or create command through the mediator; the owner learns the
 * result only through the two callbacks it supplied.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Roles.CreateRole;
using SisInventarios.Application.UseCases.Roles.UpdateRole;

namespace SisInventarios.WPF.ViewModels.Roles;

public partial class RoleFormViewModel : ObservableObject
{
    /// <summary>
    /// Used only by SaveAsync, which sends either an update or a create command through it.
    /// </summary>
    private readonly IScopedMediator _mediator;
    private readonly Guid            _businessId;
    /// <summary>
    /// Null means the form creates a role; it is set only in the constructor, from the existing
    /// role's Id, and IsEditing and Title both derive from it.
    /// </summary>
    private readonly Guid?           _editId;
    private readonly Action<bool>    _onSave;
    private readonly Action          _onCancel;

    /// <summary>
    /// Keeps the required-name error hidden until the user edits the name or presses Save, so a
    /// new, empty form does not open showing an error.
    /// </summary>
    private bool _nameTouched;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowNameError))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _name = string.Empty;

    [ObservableProperty] private string? _description;
    [ObservableProperty] private bool _deleteSales;
    [ObservableProperty] private bool _viewInventoryBranch;
    [ObservableProperty] private bool _viewSalesBranch;
    [ObservableProperty] private bool _viewInvestedValue;

    /// <summary>
    /// Also makes CanSave false while a save runs, so a second Save pressed during the request
    /// returns at the CanSave check.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading    => !IsLoading;
    public bool IsEditing       => _editId.HasValue;
    public string Title         => IsEditing ? "Editar Rol" : "Nuevo Rol";
    /// <summary>
    /// Example: on a new form the name is empty but this stays false; after typing and then
    /// clearing the name, or after pressing Save with it empty, it becomes true.
    /// </summary>
    public bool ShowNameError   => _nameTouched && string.IsNullOrWhiteSpace(Name);
    public bool CanSave         => !string.IsNullOrWhiteSpace(Name) && !IsLoading;

    public RoleFormViewModel(
        IScopedMediator mediator,
        Guid businessId,
        RoleDto? existing,
        Action<bool> onSave,
        Action onCancel)
    {
        _mediator   = mediator;
        _businessId = businessId;
        _onSave     = onSave;
        _onCancel   = onCancel;

        // The backing fields are written directly, so the generated setters and OnNameChanged do
        // not run, and a prefilled name does not count as touched.
        if (existing is not null)
        {
            _editId              = existing.Id;
            _name                = existing.Name;
            _description         = existing.Description;
            _deleteSales         = existing.DeleteSales;
            _viewInventoryBranch = existing.ViewInventoryBranch;
            _viewSalesBranch     = existing.ViewSalesBranch;
            _viewInvestedValue   = existing.ViewInvestedValue;
        }
    }

    /// <summary>
    /// Runs whenever the name changes after construction, so the error can show once the user
    /// clears a name they edited; it re-raises ShowNameError so the view sees the updated flag.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
    }

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Pressing Save counts as touching the name, so an empty or whitespace-only name now shows
        // its error before the early return.
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
        if (!CanSave) return;

        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            // Values are trimmed before sending, and a null description is sent as an empty
            // string.
            var name        = Name.Trim();
            var description = Description?.Trim() ?? string.Empty;
            if (IsEditing)
                await _mediator.Send(new UpdateRoleCommand(_editId!.Value, _businessId, name, description,
                    DeleteSales, ViewInventoryBranch, ViewSalesBranch, ViewInvestedValue));
            else
                await _mediator.Send(new CreateRoleCommand(_businessId, name, description,
                    DeleteSales, ViewInventoryBranch, ViewSalesBranch, ViewInvestedValue));

            // Runs only after the command succeeds; the owner gets true for an update and false
            // for a create.
            _onSave(IsEditing);
        }
        catch (Exception ex)
        {
            // On failure neither callback runs: the form stays open showing the inner exception's
            // message when there is one, otherwise the outer message.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs after success or failure, so CanSave and IsNotLoading recover either way.
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel() => _onCancel();
}
