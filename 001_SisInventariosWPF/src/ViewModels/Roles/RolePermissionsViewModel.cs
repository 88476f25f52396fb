/*
 * Lets an administrator turn one role's access to screens, and to the buttons within a chosen
 * screen, on and off. The constructor starts loading screens without waiting for it. Selecting a
 * screen runs OnSelectedScreenChanged, which clears the button list and loads it only for an
 * assigned screen. Each toggle sends an assign or unassign command, swaps the record in its list
 * for a copy with the flag flipped, and shows a snackbar; on failure it reloads from the source
 * instead. _buttonLoadCts is shared by all button loads: each load gets a fresh token, so an older
 * load that finishes late cannot overwrite the newer list.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Roles.AssignButton;
using SisInventarios.Application.UseCases.Roles.AssignScreen;
using SisInventarios.Application.UseCases.Roles.GetButtonAssignments;
using SisInventarios.Application.UseCases.Roles.GetScreenAssignments;
using SisInventarios.Application.UseCases.Roles.UnassignButton;
using SisInventarios.Application.UseCases.Roles.UnassignScreen;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Roles;

public partial class RolePermissionsViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly Guid _roleId;
    private readonly Action _onBack;
    /// <summary>
    /// Set only while ToggleScreenAsync swaps the selected record for its updated copy, so
    /// OnSelectedScreenChanged does not clear and reload the buttons a second time.
    /// </summary>
    private bool _suppressScreenChanged;
    /// <summary>
    /// Token source of the most recent button load; it is replaced on every new load, and cancelled
    /// and nulled when the buttons are cleared.
    /// </summary>
    private CancellationTokenSource? _buttonLoadCts;

    public string RoleName { get; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasSelectedScreen))]
    [NotifyPropertyChangedFor(nameof(CanConfigureButtons))]
    [NotifyPropertyChangedFor(nameof(ScreenNotAssigned))]
    private ScreenAssignmentDto? _selectedScreen;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoadingScreens))]
    private bool _isLoadingScreens;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoadingButtons))]
    private bool _isLoadingButtons;

    [ObservableProperty]
    private ObservableCollection<ScreenAssignmentDto> _screens = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasButtons))]
    private ObservableCollection<ButtonAssignmentDto> _buttons = [];

    public bool HasSelectedScreen      => SelectedScreen is not null;
    /// <summary>
    /// False both when nothing is selected and when the selected screen is unassigned;
    /// ScreenNotAssigned separates the second case from the first.
    /// </summary>
    public bool CanConfigureButtons    => SelectedScreen?.IsAssigned ?? false;
    public bool ScreenNotAssigned      => SelectedScreen is not null && !SelectedScreen.IsAssigned;
    public bool HasButtons             => Buttons.Count > 0;
    public bool IsNotLoadingScreens    => !IsLoadingScreens;
    public bool IsNotLoadingButtons    => !IsLoadingButtons;

    public RolePermissionsViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        Guid roleId,
        string roleName,
        Action onBack)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _roleId = roleId;
        RoleName = roleName;
        _onBack = onBack;
        // Not awaited; LoadScreensAsync catches its own errors and reports them in a snackbar, so
        // the constructor returns at once.
        _ = LoadScreensAsync();
    }

    [RelayCommand]
    private async Task ToggleScreenAsync(ScreenAssignmentDto screen)
    {
        IsLoadingScreens = true;
        try
        {
            if (screen.IsAssigned)
                await _mediator.Send(new UnassignScreenCommand(_roleId, screen.Id));
            else
                await _mediator.Send(new AssignScreenCommand(_roleId, screen.Id));

            // The record is replaced, not changed: IndexOf uses record equality to find the old
            // item, and if a reload has already removed it (index -1) the list is left as it is.
            var updated = screen with { IsAssigned = !screen.IsAssigned };
            var idx = Screens.IndexOf(screen);
            if (idx >= 0) Screens[idx] = updated;

            _snackbar.Show(
                updated.IsAssigned ? "Pantalla habilitada" : "Pantalla deshabilitada",
                updated.IsAssigned
                    ? $"\"{screen.Name}\" fue habilitada para el rol."
                    : $"\"{screen.Name}\" fue deshabilitada. Sus botones ya no aplican.",
                updated.IsAssigned ? ControlAppearance.Success : ControlAppearance.Caution,
                new SymbolIcon(updated.IsAssigned ? SymbolRegular.CheckmarkCircle24 : SymbolRegular.DismissCircle24, 14),
                TimeSpan.FromSeconds(3));

            // Selection holds the old record, so it must be swapped for the updated one for
            // CanConfigureButtons and ScreenNotAssigned to change. Buttons are cleared because an
            // unassigned screen's buttons no longer apply, and they are reloaded only when the
            // screen has become assigned.
            if (SelectedScreen?.Id == screen.Id)
            {
                CancelAndClearButtons();
                // Without the flag, the setter would run OnSelectedScreenChanged, which would
                // clear the buttons and start a second load alongside the one below.
                _suppressScreenChanged = true;
                SelectedScreen = updated;
                _suppressScreenChanged = false;
                if (updated.IsAssigned)
                {
                    _buttonLoadCts = new CancellationTokenSource();
                    _ = LoadButtonsAsync(updated.Id, _buttonLoadCts.Token);
                }
            }
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ShieldError24, 14), TimeSpan.FromSeconds(4));
            // The server state is unknown after a failure, so the whole list is reloaded to bring
            // every IsAssigned flag back in line.
            await LoadScreensAsync();
        }
        finally
        {
            IsLoadingScreens = false;
        }
    }

    [RelayCommand]
    private async Task ToggleButtonAsync(ButtonAssignmentDto button)
    {
        IsLoadingButtons = true;
        try
        {
            if (button.IsAssigned)
                await _mediator.Send(new UnassignButtonCommand(_roleId, button.Id));
            else
                await _mediator.Send(new AssignButtonCommand(_roleId, button.Id));

            var updated = button with { IsAssigned = !button.IsAssigned };
            var idx = Buttons.IndexOf(button);
            if (idx >= 0) Buttons[idx] = updated;

            _snackbar.Show(
                updated.IsAssigned ? "Permiso habilitado" : "Permiso deshabilitado",
                updated.IsAssigned ? $"\"{button.Name}\" fue habilitado para este rol." : $"\"{button.Name}\" fue deshabilitado.",
                updated.IsAssigned ? ControlAppearance.Success : ControlAppearance.Caution,
                new SymbolIcon(updated.IsAssigned ? SymbolRegular.Checkmark12 : SymbolRegular.Dismiss12, 14),
                TimeSpan.FromSeconds(2));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ShieldError24, 14), TimeSpan.FromSeconds(4));
            if (SelectedScreen is not null)
            {
                // Cancels any load still running, then reloads the selected screen's buttons so
                // their flags match the stored state again.
                _buttonLoadCts?.Cancel();
                _buttonLoadCts = new CancellationTokenSource();
                _ = LoadButtonsAsync(SelectedScreen.Id, _buttonLoadCts.Token);
            }
        }
        finally
        {
            IsLoadingButtons = false;
        }
    }

    [RelayCommand]
    private void Back() => _onBack();

    private async Task LoadScreensAsync()
    {
        IsLoadingScreens = true;
        try
        {
            var screens = await _mediator.Send(new GetScreenAssignmentsQuery(_roleId));
            // The collection is replaced instead of filled in place, which raises a change
            // notification for Screens itself.
            Screens = new ObservableCollection<ScreenAssignmentDto>(screens);
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error al cargar pantallas", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ShieldError24, 14), TimeSpan.FromSeconds(4));
        }
        finally
        {
            IsLoadingScreens = false;
        }
    }

    private async Task LoadButtonsAsync(Guid screenId, CancellationToken ct)
    {
        IsLoadingButtons = true;
        try
        {
            var buttons = await _mediator.Send(new GetButtonAssignmentsQuery(_roleId, screenId));
            // Only the latest load may write. For example, select screen A, then B: if A's query
            // finishes after B's load has started, A's token is already cancelled, so its result
            // is dropped and B's list stays.
            if (!ct.IsCancellationRequested)
                Buttons = new ObservableCollection<ButtonAssignmentDto>(buttons);
        }
        catch (Exception ex) when (!ct.IsCancellationRequested)
        {
            _snackbar.Show("Error al cargar botones", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ShieldError24, 14), TimeSpan.FromSeconds(4));
        }
        finally
        {
            // A cancelled load leaves the flag alone, because CancelAndClearButtons has already
            // reset it or a newer load has set it again.
            if (!ct.IsCancellationRequested)
                IsLoadingButtons = false;
        }
    }

    private void CancelAndClearButtons()
    {
        _buttonLoadCts?.Cancel();
        _buttonLoadCts = null;
        IsLoadingButtons = false;
        Buttons.Clear();
        OnPropertyChanged(nameof(HasButtons));
    }

    partial void OnSelectedScreenChanged(ScreenAssignmentDto? value)
    {
        if (_suppressScreenChanged) return;
        CancelAndClearButtons();
        // Only an assigned screen loads buttons; an unassigned screen or an empty selection leaves
        // the list empty.
        if (value?.IsAssigned == true)
        {
            _buttonLoadCts = new CancellationTokenSource();
            _ = LoadButtonsAsync(value.Id, _buttonLoadCts.Token);
        }
    }
}
