/*
 * Backs a form that either creates a branch office or edits one, and the mode is fixed at
 * construction by whether an existing DTO is passed, which sets _editId. The constructor fills
 * backing fields directly, then starts several unawaited loads (media, businesses or users,
 * departments) that fill collections later and report failures only through ErrorMessage. The
 * chosen business drives the user picker: selecting one reloads its users, and in edit mode the
 * first such load also fetches the already-assigned ids. SaveAsync sends an update, optionally
 * followed by a balance adjustment, or a create command, then hands control back through the
 * onSaved callback. Gallery commands hit the mediator immediately and reload the media list
 * afterwards.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using Microsoft.Win32;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.AdjustSmallBoxBalance;
using SisInventarios.Application.UseCases.BranchOffices.CreateBranchOffice;
using SisInventarios.Application.UseCases.BranchOffices.GetAssignedUserIds;
using SisInventarios.Application.UseCases.BranchOffices.GetUsersByBusiness;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Departments.GetDepartments;
using SisInventarios.Application.UseCases.BranchOffices.UpdateBranchOffice;
using SisInventarios.Application.UseCases.BranchOffices.BranchMedia;
using SisInventarios.Application.UseCases.Companies.GetAllBusinesses;
using SisInventarios.WPF.Views;
using SisInventarios.WPF.Views.WebPortal;

namespace SisInventarios.WPF.ViewModels.BranchOffices;

public partial class BranchOfficeFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ICurrentUserService _currentUser;
    /// <summary>
    /// Non-null only in edit mode; IsEditing, the media commands and the save branch all key off
    /// it.
    /// </summary>
    private readonly Guid? _editId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;
    /// <summary>
    /// Set after the edited branch's assigned ids are first fetched, so later business changes
    /// clear the assignments instead of fetching them again.
    /// </summary>
    private bool _assignedUsersLoaded;

    private readonly Guid? _smallBoxId;
    /// <summary>
    /// Small-box amount at load, zero when the DTO has none; SaveAsync sends an adjustment only
    /// when the parsed field differs from it.
    /// </summary>
    private readonly decimal _originalBalance;

    //Imagenes
    public bool HasMedia => MediaItems.Count > 0;
    /// <summary>
    /// While true, the upload command is disabled, which keeps a second upload from starting
    /// mid-loop.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(UploadImageCommand))]
    private bool _isUploadingImage;

    /// <summary>
    /// Upload needs alt text because every image in one upload shares the same trimmed alt value.
    /// </summary>
    public bool CanUploadImage =>
        !string.IsNullOrWhiteSpace(NewImageAltText) && !IsUploadingImage;
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(UploadImageCommand))]
    private string _newImageAltText = string.Empty;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _name = string.Empty;
    [ObservableProperty] private string _address = string.Empty;
    [ObservableProperty] private string _phone = string.Empty;
    [ObservableProperty] private string _hours = string.Empty;
    [ObservableProperty] private string _latitude = string.Empty;
    [ObservableProperty] private string _longitude = string.Empty;
    [ObservableProperty] private string _whatsappNumber = string.Empty;
    [ObservableProperty] private ObservableCollection<BranchMediaDto> _mediaItems = new();
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _initialBalance = string.Empty;


    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private BusinessDto? _selectedBusiness;
    [ObservableProperty] private ObservableCollection<BusinessDto> _businesses = new();
    [ObservableProperty] private ObservableCollection<DepartmentDto> _departments = new();
    [ObservableProperty] private DepartmentDto? _selectedDepartment;
    [ObservableProperty] private ObservableCollection<UserSummaryDto> _assignedUsers = new();
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddUserCommand))]
    private UserSummaryDto? _selectedUserToAdd;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;
    /// <summary>
    /// Full user list of the selected business; AvailableUsers filters it against AssignedUsers.
    /// </summary>
    private List<UserSummaryDto> _allUsersForBusiness = [];
    /// <summary>
    /// The touched flags keep validation errors hidden on a fresh form; constructor assignments go
    /// to backing fields and never set them.
    /// </summary>
    private bool _nameTouched;
    private bool _initialBalanceTouched;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading => !IsLoading;
    public bool IsEditing => _editId.HasValue;
    public bool IsNotEditing => !_editId.HasValue;
    public string Title => IsEditing ? "Editar sucursal" : "Nueva sucursal";

    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);
    /// <summary>
    /// A comma is turned into a dot before parsing with the invariant culture, so "12,50" and
    /// "12.50" both read as 12.50.
    /// </summary>
    public bool ShowInitialBalanceError => _initialBalanceTouched
        && !decimal.TryParse(InitialBalance.Replace(',', '.'),
            NumberStyles.Any, CultureInfo.InvariantCulture, out _);
    public string BalanceLabel => IsEditing ? "Saldo caja chica" : "Saldo inicial caja chica";
    public bool HasAssignedUsers => AssignedUsers.Count > 0;
    public bool CanSelectBusiness => _currentUser.IsSysAdmin;

    /// <summary>
    /// Recomputed as a new list on every read, so it must be raised by hand whenever AssignedUsers
    /// or _allUsersForBusiness change.
    /// </summary>
    public IReadOnlyList<UserSummaryDto> AvailableUsers =>
        _allUsersForBusiness.Where(u => AssignedUsers.All(a => a.Id != u.Id)).ToList();

    public BranchOfficeFormViewModel(
        IScopedMediator mediator,
        ICurrentUserService currentUser,
        BusinessDto? contextBusiness,
        BranchOfficeDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _currentUser = currentUser;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        // Backing fields are written directly so no generated change handlers run during
        // construction.
        if (existing is not null)
        {
            _editId = existing.Id;
            _name = existing.Name;
            _address = existing.Address ?? string.Empty;
            _phone = existing.Phone ?? string.Empty;
            _hours = existing.Hours ?? string.Empty;
            _latitude = existing.Latitude ?? string.Empty;
            _longitude = existing.Longitude ?? string.Empty;
            _whatsappNumber = existing.WhatsappNumber ?? string.Empty;

            _smallBoxId = existing.SmallBoxId;
            _originalBalance = existing.SmallBoxAmount ?? 0;
            // Formatted with two decimals in the current culture, e.g. 1500 becomes "1500.00" or
            // "1500,00"; the comma replacement used when parsing accepts either.
            _initialBalance = _originalBalance.ToString("F2");

            // Load media
            _ = LoadMediaAsync();
        }

        // A context business is the only choice and setting it triggers the user load; otherwise a
        // sysadmin gets the full business list, and other users load their own business's users
        // without any SelectedBusiness.
        if (contextBusiness is not null)
        {
            Businesses = new ObservableCollection<BusinessDto>([contextBusiness]);
            SelectedBusiness = contextBusiness;
        }
        else if (_currentUser.IsSysAdmin)
        {
            _ = LoadBusinessesAsync(existing?.BusinessId);
        }
        else if (_currentUser.BusinessId is { } myBusinessId)
        {
            _ = LoadUsersForBusinessAsync(myBusinessId);
        }

        _ = LoadDepartmentsAsync(existing?.DepartmentId);
    }

    private async Task LoadDepartmentsAsync(Guid? preselectedId)
    {
        try
        {
            var items = await _mediator.Send(new GetDepartmentsQuery());
            Departments = new ObservableCollection<DepartmentDto>(items);
            // If the preselected id is not in the loaded list, SelectedDepartment stays null.
            if (preselectedId is { } id)
                SelectedDepartment = Departments.FirstOrDefault(d => d.Id == id);
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error al cargar departamentos: {ex.Message}";
        }
    }

    private async Task LoadBusinessesAsync(Guid? preselectedBusinessId)
    {
        try
        {
            var items = await _mediator.Send(new GetAllBusinessesQuery());
            Businesses = new ObservableCollection<BusinessDto>(items);

            // With no preselected id a sysadmin gets null here, so the single-business auto-pick
            // below can apply.
            var targetId = preselectedBusinessId ?? (_currentUser.IsSysAdmin ? null : _currentUser.BusinessId);

            if (targetId is not null)
            {
                // An unknown id leaves the selection null; a found one triggers
                // OnSelectedBusinessChanged and the user load.
                SelectedBusiness = Businesses.FirstOrDefault(b => b.Id == targetId);
            }
            else if (Businesses.Count == 1)
            {
                SelectedBusiness = Businesses[0];
            }
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error al cargar empresas: {ex.Message}";
        }
    }

    private async Task LoadUsersForBusinessAsync(Guid businessId)
    {
        try
        {
            var users = await _mediator.Send(new GetUsersByBusinessQuery(businessId));
            _allUsersForBusiness = users.ToList();

            // Only the first load in edit mode fetches assignments, and only ids present in this
            // business's users survive: assigned {A,B,C} with users {A,C,D} yields A and C.
            if (_editId.HasValue && !_assignedUsersLoaded)
            {
                var assignedIds = await _mediator.Send(new GetAssignedUserIdsQuery(_editId.Value));
                var assigned = _allUsersForBusiness
                    .Where(u => assignedIds.Contains(u.Id))
                    .ToList();
                AssignedUsers = new ObservableCollection<UserSummaryDto>(assigned);
                _assignedUsersLoaded = true;
            }

            // Both are computed properties, so they are raised by hand after the lists change.
            OnPropertyChanged(nameof(AvailableUsers));
            OnPropertyChanged(nameof(HasAssignedUsers));
        }
        catch (Exception ex)
        {
            ErrorMessage = $"Error al cargar usuarios: {ex.Message}";
        }
    }

    /// <summary>
    /// A null selection is ignored and keeps the previous users. Assignments are cleared on a
    /// switch in create mode or after the initial edit-mode fetch, because the old users belong to
    /// another business.
    /// </summary>
    partial void OnSelectedBusinessChanged(BusinessDto? value)
    {
        if (value is null) return;
        if (_assignedUsersLoaded || !_editId.HasValue)
        {
            AssignedUsers.Clear();
            SelectedUserToAdd = null;
            OnPropertyChanged(nameof(AvailableUsers));
            OnPropertyChanged(nameof(HasAssignedUsers));
        }
        _ = LoadUsersForBusinessAsync(value.Id);
    }

    partial void OnNameChanged(string value) { _nameTouched = true; OnPropertyChanged(nameof(ShowNameError)); }
    partial void OnInitialBalanceChanged(string value) { _initialBalanceTouched = true; OnPropertyChanged(nameof(ShowInitialBalanceError)); }

    /// <summary>
    /// Requires a non-blank name, no save in progress, a business for sysadmins, and a balance that
    /// is blank or parseable, e.g. "abc" blocks saving while "" does not.
    /// </summary>
    public bool CanSave
    {
        get
        {
            if (string.IsNullOrWhiteSpace(Name)) return false;
            if (IsLoading) return false;
            if (_currentUser.IsSysAdmin && SelectedBusiness is null) return false;
            if (!string.IsNullOrWhiteSpace(InitialBalance)
                && !decimal.TryParse(InitialBalance.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out _))
                return false;
            return true;
        }
    }

    [RelayCommand(CanExecute = nameof(CanAddUser))]
    private void AddUser()
    {
        // Guards the case where the binding clears the selection before the command runs.
        if (SelectedUserToAdd is null) return;
        AssignedUsers.Add(SelectedUserToAdd);
        SelectedUserToAdd = null;
        OnPropertyChanged(nameof(AvailableUsers));
        OnPropertyChanged(nameof(HasAssignedUsers));
    }

    private bool CanAddUser() => SelectedUserToAdd is not null;

    [RelayCommand]
    private void RemoveUser(UserSummaryDto user)
    {
        // Removing a user not in the list changes nothing, but the notifications still fire.
        AssignedUsers.Remove(user);
        OnPropertyChanged(nameof(AvailableUsers));
        OnPropertyChanged(nameof(HasAssignedUsers));
    }

    [RelayCommand(CanExecute = nameof(CanSave))]
    private async Task SaveAsync()
    {
        // Setting IsLoading makes CanSave false, disabling the save command until the finally
        // block.
        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // Blank optional fields are sent as null, and the others are trimmed.
            var address = string.IsNullOrWhiteSpace(Address) ? null : Address.Trim();
            var phone = string.IsNullOrWhiteSpace(Phone) ? null : Phone.Trim();
            var hours = string.IsNullOrWhiteSpace(Hours) ? null : Hours.Trim();
            var latitude = string.IsNullOrWhiteSpace(Latitude) ? null : Latitude.Trim();
            var longitude = string.IsNullOrWhiteSpace(Longitude) ? null : Longitude.Trim();
            var whatsapp = string.IsNullOrWhiteSpace(WhatsappNumber) ? null : WhatsappNumber.Trim();
            var userIds = AssignedUsers.Select(u => u.Id).ToList();
            // Until the assigned users have loaded, the stored assignments are fetched so they are kept.
            if (IsEditing && !_assignedUsersLoaded)
                userIds = (await _mediator.Send(new GetAssignedUserIdsQuery(_editId!.Value))).Union(userIds).ToList();

            if (IsEditing)
            {
                await _mediator.Send(new UpdateBranchOfficeCommand(
                    _editId!.Value, Name.Trim(), address, phone, SelectedDepartment?.Id, hours,
                    latitude, longitude, whatsapp, userIds));

                // The adjustment runs only with a small box, a parseable field and a changed
                // value: original 100.00 with "100,00" sends nothing, while "150" sends 150.
                // Because it follows the update, a failed update leaves the balance untouched.
                if (_smallBoxId.HasValue
                    && decimal.TryParse(InitialBalance.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var newBalance)
                    && newBalance != _originalBalance)
                {
                    await _mediator.Send(new AdjustSmallBoxBalanceCommand(
                        _smallBoxId.Value, newBalance, _currentUser.UserId));
                }
            }
            else
            {
                // The parse result is ignored, so a blank or unparseable field creates the branch
                // with an initial balance of 0.
                decimal.TryParse(InitialBalance.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var initial);
                // The exception thrown when no business is known is caught below and shown as
                // ErrorMessage.
                var businessId = SelectedBusiness?.Id ?? _currentUser.BusinessId
                    ?? throw new InvalidOperationException("No se pudo determinar la empresa.");
                await _mediator.Send(new CreateBranchOfficeCommand(
                    businessId, Name.Trim(), address, phone, SelectedDepartment?.Id,
                    hours, latitude, longitude, whatsapp, userIds, initial));
            }

            // Reached only on success and receives true for an edit; on failure the form stays
            // open with the message.
            _onSaved(IsEditing);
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
    private async Task LoadMediaAsync()
    {
        // Does nothing in create mode, which is why the gallery can only be used while editing.
        if (_editId is not { } id) return;
        try
        {
            var items = await _mediator.Send(new GetBranchMediaQuery(id));
            // The whole collection is replaced, so HasMedia has to be raised manually.
            MediaItems = new ObservableCollection<BranchMediaDto>(items);
            OnPropertyChanged(nameof(HasMedia));
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    [RelayCommand(CanExecute = nameof(CanUploadImage))]
    private async Task UploadImageAsync()
    {
        if (_editId is not { } id || string.IsNullOrWhiteSpace(NewImageAltText)) return;

        var dlg = new OpenFileDialog
        {
            Title = "Elegí una o varias imágenes",
            Filter = "Imágenes (*.jpg;*.jpeg;*.png;*.webp;*.bmp)|*.jpg;*.jpeg;*.png;*.webp;*.bmp",
            Multiselect = true,
        };
        // Cancelling the file dialog returns before any state changes.
        if (dlg.ShowDialog() != true) return;

        var alt = NewImageAltText.Trim();
        IsUploadingImage = true;
        ErrorMessage = string.Empty;

        try
        {
            // Each file gets its own crop dialog, and cancelling it or getting no bytes skips only
            // that file.
            foreach (var file in dlg.FileNames)
            {
                var cropWindow = new CropImageWindow(file, 1d);
                var owner = System.Windows.Application.Current?.MainWindow;
                // The owner is set only when a main window exists and is not the crop window
                // itself.
                if (owner is not null && !ReferenceEquals(owner, cropWindow))
                    cropWindow.Owner = owner;

                if (cropWindow.ShowDialog() != true) continue;
                var bytes = cropWindow.CroppedBytes;
                if (bytes is null) continue;
                // Uploads run one at a time. An exception stops the remaining files, leaves
                // earlier ones uploaded, and skips clearing the alt text and the reload.
                await _mediator.Send(
                    new UploadBranchMediaCommand(id, bytes, alt));
            }
            NewImageAltText = string.Empty;
            await LoadMediaAsync();
        }
        catch (Exception ex)
        {
            // The inner exception's message is preferred when one exists.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally { IsUploadingImage = false; }
    }

    [RelayCommand]
    private async Task SetMainImageAsync(BranchMediaDto media)
    {
        try
        {
            // The list is reloaded so it reflects the main flag as stored.
            await _mediator.Send(new SetMainBranchMediaCommand(media.Id));
            await LoadMediaAsync();
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    [RelayCommand]
    private async Task DeleteImageAsync(BranchMediaDto media)
    {
        try
        {
            // Reloading afterwards removes the deleted item from the gallery.
            await _mediator.Send(new DeleteBranchMediaCommand(media.Id));
            await LoadMediaAsync();
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    [RelayCommand]
    private Task MoveImageLeftAsync(BranchMediaDto media) => MoveImageAsync(media, -1);

    [RelayCommand]
    private Task MoveImageRightAsync(BranchMediaDto media) => MoveImageAsync(media, 1);

    /// <summary>
    /// The move is applied locally first and the full id order is then sent, e.g. [A,B,C] moving B
    /// right gives indices 1→2, [A,C,B]. Out-of-range moves or items not in the list return
    /// silently, and a failed send does not undo the local move.
    /// </summary>
    private async Task MoveImageAsync(BranchMediaDto media, int delta)
    {
        if (_editId is not { } id) return;

        var oldIndex = MediaItems.IndexOf(media);
        var newIndex = oldIndex + delta;
        if (oldIndex < 0 || newIndex < 0 || newIndex >= MediaItems.Count) return;

        MediaItems.Move(oldIndex, newIndex);

        try
        {
            await _mediator.Send(new ReorderBranchMediaCommand(
                id, MediaItems.Select(m => m.Id).ToList()));
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    /// <summary>
    /// Only invokes the callback; nothing typed in the form is saved or reset.
    /// </summary>
    [RelayCommand]
    private void Cancel() => _onCancelled();
}
