/*
 * Drives a form that records one income or expense against a single petty-cash box and keeps the
 * shown balance and history in step. The constructor starts loading movement types and history
 * without awaiting it, so a failed load only appears through ErrorMessage. Changes to IsLoading,
 * SelectedType and Amount re-raise CanSave and the save command's can-execute state, so saving
 * stays blocked while a request runs or the input is invalid. After a save, the new balance is
 * computed locally and passed to the onSaved callback before the history is queried again.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.AddSmallBoxMovement;
using SisInventarios.Application.UseCases.BranchOffices.GetSmallBoxHistory;
using SisInventarios.Application.UseCases.BranchOffices.GetTypeSmallBoxes;

namespace SisInventarios.WPF.ViewModels.BranchOffices;

public partial class SmallBoxEditViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ICurrentUserService _currentUser;
    private readonly Guid _smallBoxId;
    private readonly Action<decimal> _onSaved;
    private readonly Action _onCancelled;

    [ObservableProperty] private decimal _currentBalance;
    [ObservableProperty] private ObservableCollection<TypeSmallBoxDto> _types = new();

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveMovementCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private TypeSmallBoxDto? _selectedType;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveMovementCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _amount = string.Empty;

    /// <summary>
    /// Stays false until Amount first changes, so an empty form opens without an error. It is reset
    /// after a successful save.
    /// </summary>
    private bool _amountTouched;

    [ObservableProperty] private string _detail = string.Empty;
    [ObservableProperty] private ObservableCollection<SmallBoxHistoryItemDto> _history = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyCanExecuteChangedFor(nameof(SaveMovementCommand))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public string BranchName { get; }
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    public bool ShowAmountError
    {
        get
        {
            if (!_amountTouched)
                return false;
            // NumberStyles.Any with the invariant culture reads a comma as a thousands separator,
            // so "12,5" parses as 125, while "0" or "-3" shows the error.
            return !decimal.TryParse(Amount.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal amount)
                || amount <= 0;
        }
    }

    // Partial method — el generador de CommunityToolkit llama esto cada vez que
    // Amount cambia de valor, marcando que ya hubo interacción.
    partial void OnAmountChanged(string value)
    {
        _amountTouched = true;
        OnPropertyChanged(nameof(ShowAmountError));
    }

    public SmallBoxEditViewModel(
        IScopedMediator mediator,
        ICurrentUserService currentUser,
        string branchName,
        Guid smallBoxId,
        decimal currentBalance,
        Action<decimal> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _currentUser = currentUser;
        BranchName = branchName;
        _smallBoxId = smallBoxId;
        CurrentBalance = currentBalance;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        // Not awaited. LoadAsync catches its own exceptions, so a failed load leaves the lists
        // empty and sets ErrorMessage instead of throwing.
        _ = LoadAsync();
    }

    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            var types = await _mediator.Send(new GetTypeSmallBoxesQuery());
            Types = new ObservableCollection<TypeSmallBoxDto>(types);
            // Preselects the first type so the save command can be enabled as soon as an amount is
            // typed. With no types, saving stays blocked.
            if (Types.Count > 0)
                SelectedType = Types[0];

            var history = await _mediator.Send(new GetSmallBoxHistoryQuery(_smallBoxId));
            History = new ObservableCollection<SmallBoxHistoryItemDto>(history);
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

    [RelayCommand(CanExecute = nameof(CanSave))]
    private async Task SaveMovementAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // CanSave has already required a positive number and a non-null SelectedType before
            // the command can run.
            var amount = decimal.Parse(Amount.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture);
            await _mediator.Send(new AddSmallBoxMovementCommand(
                _smallBoxId,
                SelectedType!.Id,
                amount,
                string.IsNullOrWhiteSpace(Detail) ? null : Detail.Trim(),
                _currentUser.UserId));

            // Only a type marked "+" adds. Any other value subtracts: a balance of 100 with an
            // amount of 30 becomes 70.
            CurrentBalance = SelectedType.Type == "+" ? CurrentBalance + amount : CurrentBalance - amount;
            _onSaved(CurrentBalance);

            // If this query fails, the movement is already saved and the new balance already
            // reported, but the form keeps its values and shows the error.
            var history = await _mediator.Send(new GetSmallBoxHistoryQuery(_smallBoxId));
            History = new ObservableCollection<SmallBoxHistoryItemDto>(history);

            Amount = string.Empty;
            // Must come after clearing Amount, because that assignment runs OnAmountChanged, which
            // marks the field as touched again.
            _amountTouched = false;
            OnPropertyChanged(nameof(ShowAmountError));
            Detail = string.Empty;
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

    [RelayCommand]
    private void Cancel() => _onCancelled();

    public bool CanSave
    {
        get
        {
            if (SelectedType == null || string.IsNullOrWhiteSpace(Amount))
                return false;

            // Because IsLoading is checked here, a pending load or save disables the command and
            // blocks a second submit.
            return decimal.TryParse(Amount.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal amount)
                && amount > 0
                && !IsLoading;
        }
    }
}
