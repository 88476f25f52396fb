/*
 * Loads the signed-in business's users through the mediator into a private collection and shows
 * them through a filtered ListCollectionView. The view can switch between this list and an
 * embedded form view model. Changing the search text re-runs the filter predicate and updates the
 * result label. Create and edit go through ShowForm, whose callbacks close the form, reload the
 * list and show a snackbar. Deactivation asks for confirmation, sends a delete command, then
 * reloads. Users are loaded once on construction and again on each navigation to the screen.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Users.DeleteUser;
using SisInventarios.Application.UseCases.Users.GetAllUsers;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Users
{
    public partial class UserListViewModel : ObservableObject, INavigationTarget
    {
        private readonly IScopedMediator _mediator;
        private readonly ISnackbarService _snackbar;
        private readonly ICurrentUserService _currentUser;

        // ── State ─────────────────────────────────────────────────────────────
        [ObservableProperty, NotifyPropertyChangedFor(nameof(IsListVisible))]
        private bool _isFormVisible;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(ResultLabel), nameof(IsFiltered))]
        private string _searchText = string.Empty;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(ResultLabel))]
        private bool _isLoading;
        [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
        private string _errorMessage = string.Empty;
        [ObservableProperty] private UserFormViewModel? _formViewModel;

        public ListCollectionView UsersView { get; }
        public bool IsListVisible => !IsFormVisible;
        public bool IsNotLoading => !IsLoading;
        public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
        public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText);

        // Permisos por acción desde sus roles
        public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar", "Usuarios");
        public bool CanEdit   => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar",  "Usuarios");
        public bool CanDelete => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar", "Usuarios");

        public string ResultLabel
        {
            get
            {
                // Returns an empty label while loading, so no stale count appears mid-refresh.
                if (IsLoading) return string.Empty;
                var total    = _source.Count;
                var filtered = UsersView.Count;
                // With 12 loaded users, a search matching 1 gives "1 de 12 resultado" and one
                // matching 3 gives "3 de 12 resultados". With no search and no users, the label is
                // empty.
                if (IsFiltered)
                    return $"{filtered} de {total} resultado{(filtered == 1 ? "" : "s")}";
                return total == 0 ? string.Empty : $"{total} usuario{(total == 1 ? "" : "s")}";
            }
        }

        /// <summary>
        /// LoadAsync clears and refills this collection rather than replacing it, because UsersView
        /// wraps this instance.
        /// </summary>
        private readonly ObservableCollection<UserDto> _source = [];

        public UserListViewModel(IScopedMediator mediator, ISnackbarService snackbar, ICurrentUserService currentUser)
        {
            _mediator    = mediator;
            _snackbar    = snackbar;
            _currentUser = currentUser;
            UsersView    = new ListCollectionView(_source);
            UsersView.Filter = UserFilterPredicate;
            // The task is discarded, but LoadAsync catches its own exceptions and puts them in
            // ErrorMessage.
            _ = LoadAsync();
        }

        private bool UserFilterPredicate(object obj)
        {
            // A blank search lets every item through.
            if (string.IsNullOrWhiteSpace(SearchText)) return true;
            if (obj is not UserDto u) return false;
            // The search is split on spaces and every token must be found in at least one field.
            // For example, "ana admin" matches username "ana.lopez" with role "Administrador",
            // while "ana ventas" does not.
            var tokens = SearchText.Trim().ToLowerInvariant()
                .Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var username = u.Username.ToLowerInvariant();
            var fullname = u.FullName.ToLowerInvariant();
            // A null email or role becomes an empty string, so tokens never match it.
            var email    = u.Email?.ToLowerInvariant() ?? string.Empty;
            var roleName = u.RoleName?.ToLowerInvariant() ?? string.Empty;
            return tokens.All(t => username.Contains(t) || fullname.Contains(t)
                                || email.Contains(t) || roleName.Contains(t));
        }

        partial void OnSearchTextChanged(string value)
        {
            // The view does not watch SearchText, so Refresh is needed to re-apply the predicate.
            UsersView.Refresh();
            OnPropertyChanged(nameof(ResultLabel));
        }

        [RelayCommand]
        private async Task LoadAsync()
        {
            IsLoading    = true;
            ErrorMessage = string.Empty;
            try
            {
                // Without a business id, the method returns early and the existing list stays as
                // it was. The finally block still clears IsLoading.
                if (_currentUser.BusinessId is not { } bid) return;
                var users = await _mediator.Send(new GetAllUsersQuery(bid));
                // Items are added one at a time into the same collection, so the view re-filters
                // them as they arrive.
                _source.Clear();
                foreach (var u in users) _source.Add(u);
                // Collection changes do not notify ResultLabel, so the change is raised here.
                OnPropertyChanged(nameof(ResultLabel));
            }
            catch (Exception ex) { ErrorMessage = ex.Message; }
            finally { IsLoading = false; }
        }

        [RelayCommand]
        private void New() => ShowForm(existing: null);

        [RelayCommand]
        private void Edit(UserDto user) => ShowForm(existing: user);

        [RelayCommand]
        private async Task DeleteAsync(UserDto user)
        {
            // Uses the username when the full name is blank. This name appears in both the dialog
            // and the success snackbar.
            var nombre = string.IsNullOrWhiteSpace(user.FullName)
                ? user.Username
                : user.FullName;

            var dialog = new Wpf.Ui.Controls.MessageBox
            {
                Title              = "Desactivar usuario",
                Content            = $"¿Desactivar al usuario \"{nombre}\"?\n\nNo podrá iniciar sesión. Su historial y datos quedarán guardados.",
                PrimaryButtonText  = "Desactivar",
                CloseButtonText    = "Cancelar"
            };
            var result = await dialog.ShowDialogAsync();
            // Closing or cancelling the dialog leaves the user untouched.
            if (result != Wpf.Ui.Controls.MessageBoxResult.Primary) return;
            try
            {
                await _mediator.Send(new DeleteUserCommand(user.Id));
                // LoadAsync swallows its own errors, so the success snackbar still shows even if
                // the reload fails.
                await LoadAsync();
                _snackbar.Show(
                    title:      "Usuario desactivado",
                    message:    $"\"{nombre}\" fue desactivado correctamente.",
                    appearance: Wpf.Ui.Controls.ControlAppearance.Caution,
                    icon:       new Wpf.Ui.Controls.SymbolIcon(Wpf.Ui.Controls.SymbolRegular.PersonDelete24, 14),
                    timeout:    TimeSpan.FromSeconds(3));
            }
            catch (Exception ex)
            {
                _snackbar.Show(
                    title:      "Error al eliminar",
                    message:    ex.Message,
                    appearance: Wpf.Ui.Controls.ControlAppearance.Danger,
                    icon:       new Wpf.Ui.Controls.SymbolIcon(Wpf.Ui.Controls.SymbolRegular.ErrorCircle24, 14),
                    timeout:    TimeSpan.FromSeconds(4));
            }
        }

        private void ShowForm(UserDto? existing)
        {
            if (_currentUser.BusinessId is not { } bid) return;
            // A fresh form view model is built on every open, and a null existing user means
            // create mode. The form reports back only through these two callbacks.
            FormViewModel = new UserFormViewModel(
                _mediator, bid,
                existing: existing,
                onSaved:      wasEditing => OnFormSaved(wasEditing),
                onCancelled:  OnFormCancelled);
            IsFormVisible = true;
        }

        /// <summary>
        /// This is async void because it runs as a plain callback. LoadAsync catches its own
        /// exceptions, so none escape here.
        /// </summary>
        private async void OnFormSaved(bool wasEditing)
        {
            // The form is hidden and released before the reload, so the list is visible while it
            // refreshes.
            IsFormVisible = false;
            FormViewModel = null;
            await LoadAsync();
            _snackbar.Show(
                title:      wasEditing ? "Usuario actualizado" : "Usuario creado",
                message:    wasEditing ? "Los cambios fueron guardados correctamente." : "El usuario fue registrado correctamente.",
                appearance: Wpf.Ui.Controls.ControlAppearance.Success,
                icon:       new Wpf.Ui.Controls.SymbolIcon(
                    wasEditing ? Wpf.Ui.Controls.SymbolRegular.CheckmarkCircle24 : Wpf.Ui.Controls.SymbolRegular.Add24,
                    14),
                timeout:    TimeSpan.FromSeconds(3));
        }

        private void OnFormCancelled()
        {
            IsFormVisible = false;
            FormViewModel = null;
        }

        /// <summary>
        /// Each navigation re-runs the load through the command, and the returned task is not
        /// awaited.
        /// </summary>
        public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
    }
}
