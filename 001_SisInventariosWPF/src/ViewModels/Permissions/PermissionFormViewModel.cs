/*
 * Drives a form that creates or edits a button permission for one screen. Passing an existing
 * permission switches the form to edit mode and prefills the fields; otherwise saving creates a
 * new permission under the given screen id. Save sends one command through the mediator and then
 * notifies the caller through the saved callback, or shows the exception text and leaves the form
 * open.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.UseCases.Permissions.CreatePermission;
using SisInventarios.Application.UseCases.Permissions.UpdatePermission;

namespace SisInventarios.WPF.ViewModels.Permissions;

public partial class PermissionFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly Guid? _editId;
    private readonly Guid _screenId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;
    /// <summary>
    /// Set on the first change to Name, so the required-field error stays hidden until the user has
    /// edited the field.
    /// </summary>
    private bool _nameTouched;
    private bool _buttonNameTouched;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _name = string.Empty;

    [ObservableProperty]
    private string _description = string.Empty;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _buttonName = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    /// <summary>
    /// Feeds CanSave, so Save is disabled while a request is running, which blocks a second submit.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading => !IsLoading;
    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar botón" : "Nuevo botón";
    public string ScreenName { get; }

    /// <summary>
    /// Example: a new form starts empty but shows no error; typing a letter and then deleting it
    /// shows the error.
    /// </summary>
    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);
    public bool ShowButtonNameError => _buttonNameTouched && string.IsNullOrWhiteSpace(ButtonName);

    public PermissionFormViewModel(
        IScopedMediator mediator,
        Guid screenId,
        string screenName,
        Application.DTOs.PermissionDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _screenId = screenId;
        ScreenName = screenName;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        // Assigning the backing fields skips the change hooks, so prefilled values don't mark the
        // fields as touched.
        if (existing is not null)
        {
            _editId = existing.Id;
            _name = existing.Name;
            _description = existing.Description ?? string.Empty;
            _buttonName = existing.ButtonName;
        }
    }

    [RelayCommand(CanExecute = nameof(CanSave))]
    private async Task SaveAsync()
    {
        IsLoading = true;
        // Cleared first so an old failure message doesn't remain after a retry.
        ErrorMessage = string.Empty;

        try
        {
            if (IsEditing)
                await _mediator.Send(new UpdatePermissionCommand(
                    _editId!.Value,
                    Name.Trim(),
                    string.IsNullOrWhiteSpace(Description) ? null : Description.Trim(),
                    ButtonName.Trim()));
            else
                await _mediator.Send(new CreatePermissionCommand(
                    _screenId,
                    Name.Trim(),
                    string.IsNullOrWhiteSpace(Description) ? null : Description.Trim(),
                    ButtonName.Trim()));

            // Runs only after the send completes without throwing; the flag tells the caller
            // whether this was an edit.
            _onSaved(IsEditing);
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void Cancel() => _onCancelled();

    /// <summary>
    /// Recomputed whenever Name, ButtonName or IsLoading changes, because their attributes refresh
    /// both this value and SaveCommand's enabled state.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(ButtonName) && !IsLoading;

    /// <summary>
    /// Marks the field as touched and refreshes ShowNameError, which the generated property doesn't
    /// notify on its own.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
    }

    partial void OnButtonNameChanged(string value)
    {
        _buttonNameTouched = true;
        OnPropertyChanged(nameof(ShowButtonNameError));
    }
}
