/*
 * Backs the form for creating or editing a user: user name, password (left empty on edit to keep
 * the current one), names, e-mail, phone, address, role and the branch offices the user works in.
 * The constructor fills the fields from an existing user and starts loading the business's roles
 * and branch offices; the branch list is marked from the user's assigned ids. Save sends a create
 * or update command and reports back only through the two callbacks the owner supplied.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Roles.GetAllRoles;
using SisInventarios.Application.UseCases.Users.CreateUser;
using SisInventarios.Application.UseCases.Users.UpdateUser;

namespace SisInventarios.WPF.ViewModels.Users
{
    public partial class UserFormViewModel : ObservableObject
    {
        private readonly IScopedMediator _mediator;
        private readonly Guid _businessId;
        /// <summary>
        /// Set only when an existing user is passed in; its presence alone makes the form an edit
        /// form (IsEditing).
        /// </summary>
        private readonly Guid? _editId;
        private readonly Guid? _initialRoleId;
        /// <summary>
        /// Branch ids of the edited user. On create it stays empty, so no branch starts checked.
        /// </summary>
        private readonly IReadOnlyList<Guid> _initialBranchIds = [];
        /// <summary>
        /// Receives true after an update and false after a create.
        /// </summary>
        private readonly Action<bool> _onSaved;
        private readonly Action _onCancelled;

        // ── Campos ────────────────────────────────────────────────────────────
        [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave))] private string _username = string.Empty;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave))] private string _password = string.Empty;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave))] private string _firstName = string.Empty;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(CanSave))] private string _lastName = string.Empty;
        [ObservableProperty] private string _email = string.Empty;
        [ObservableProperty] private string? _phone;
        [ObservableProperty] private string? _address;
        [ObservableProperty] private RoleDto? _selectedRole;

        /// <summary>
        /// While true, CanSave is false, so saving is blocked during the option load and during a
        /// save.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(CanSave))]
        private bool _isLoading;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
        private string _errorMessage = string.Empty;

        public ObservableCollection<RoleDto> Roles { get; } = [];
        public ObservableCollection<BranchOfficeItem> BranchOffices { get; } = [];

        public bool IsEditing => _editId.HasValue;
        public string Title => IsEditing ? "Editar Usuario" : "Nuevo Usuario";
        public string PasswordHint => IsEditing ? "Dejar vacío para conservar la contraseña actual." : string.Empty;
        public bool IsNotLoading => !IsLoading;
        public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

        /// <summary>
        /// The password is required only when creating; on edit an empty one keeps the current.
        /// </summary>
        public bool CanSave => !IsLoading
            && !string.IsNullOrWhiteSpace(Username)
            && !string.IsNullOrWhiteSpace(FirstName)
            && !string.IsNullOrWhiteSpace(LastName)
            && (IsEditing || !string.IsNullOrEmpty(Password));

        public UserFormViewModel(
            IScopedMediator mediator,
            Guid businessId,
            UserDto? existing,
            Action<bool> onSaved,
            Action onCancelled)
        {
            _mediator    = mediator;
            _businessId  = businessId;
            _onSaved     = onSaved;
            _onCancelled = onCancelled;

            // Backing fields are assigned directly, so no generated change handlers or
            // notifications run while the form is being built.
            if (existing is not null)
            {
                _editId           = existing.Id;
                _username         = existing.Username;
                _firstName        = existing.FirstName;
                _lastName         = existing.LastName;
                _email            = existing.Email;
                _phone            = existing.Phone;
                _address          = existing.Address;
                _initialRoleId    = existing.RoleId;
                _initialBranchIds = existing.BranchOfficeIds;
            }

            // Starts without being awaited. The form can show while roles and branches arrive, and
            // IsLoading keeps Save disabled until they do.
            _ = LoadOptionsAsync();
        }

        private async Task LoadOptionsAsync()
        {
            IsLoading = true;
            try
            {
                // Roles load first. If the role query throws, the branch list is not loaded
                // either, and the message appears in ErrorMessage.
                var roles = await _mediator.Send(new GetAllRolesQuery(_businessId));
                Roles.Clear();
                foreach (var r in roles) Roles.Add(r);
                // Reselects the edited user's role. On create _initialRoleId is null, no id
                // matches, and SelectedRole stays null.
                SelectedRole = Roles.FirstOrDefault(r => r.Id == _initialRoleId);

                var branches = await _mediator.Send(new GetAllBranchOfficesQuery(_businessId));
                BranchOffices.Clear();
                // Each branch becomes a checkable item, checked when its id is among the user's
                // assigned ids. A null branch name is shown as an empty string.
                foreach (var b in branches)
                    BranchOffices.Add(new BranchOfficeItem
                    {
                        Id         = b.Id,
                        Name       = b.Name ?? string.Empty,
                        IsAssigned = _initialBranchIds.Contains(b.Id)
                    });
            }
            catch (Exception ex) { ErrorMessage = ex.Message; }
            finally { IsLoading = false; }
        }

        [RelayCommand]
        private async Task SaveAsync()
        {
            // The rule is checked again because the command can still be invoked when CanSave is
            // false. The message leaves out the password when editing, since it is optional there.
            if (!CanSave)
            {
                ErrorMessage = IsEditing
                    ? "Usuario, nombres y apellidos son obligatorios."
                    : "Usuario, contraseña, nombres y apellidos son obligatorios.";
                return;
            }

            IsLoading    = true;
            ErrorMessage = string.Empty;
            try
            {
                // Only checked branches are sent; with none checked an empty list is sent.
                var branchIds = BranchOffices.Where(b => b.IsAssigned).Select(b => b.Id).ToList();
                // Blank phone and address become null, and other values are trimmed.
                var phone     = string.IsNullOrWhiteSpace(Phone) ? null : Phone.Trim();
                var address   = string.IsNullOrWhiteSpace(Address) ? null : Address.Trim();

                // On edit an empty password is sent as null so the current one is kept. The
                // password is never trimmed, unlike the other texts.
                if (IsEditing)
                    await _mediator.Send(new UpdateUserCommand(
                        _editId!.Value, SelectedRole?.Id, Username.Trim(),
                        string.IsNullOrEmpty(Password) ? null : Password,
                        FirstName.Trim(), LastName.Trim(), Email.Trim(), phone, address, branchIds));
                else
                    await _mediator.Send(new CreateUserCommand(
                        _businessId, SelectedRole?.Id, Username.Trim(), Password,
                        FirstName.Trim(), LastName.Trim(), Email.Trim(), phone, address, branchIds));

                // Reached only on success. On failure the form stays open with the message shown.
                _onSaved(IsEditing);
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.InnerException?.Message ?? ex.Message;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Cancel does no cleanup of its own; it only notifies the owner through the callback.
        /// </summary>
        [RelayCommand]
        private void Cancel() => _onCancelled();
    }
}
