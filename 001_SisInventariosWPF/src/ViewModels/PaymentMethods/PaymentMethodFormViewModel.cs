/*
 * Backs a form that creates or edits a payment method. The constructor fills the fields and
 * instalment rows from an existing DTO when one is given, and that DTO's Id switches saving from
 * create to update. Changes to the name or to the instalment list raise notifications for the
 * derived error flags and CanSave, so the view updates itself. SaveAsync validates the input,
 * sends one mediator command and then calls the saved callback with whether it was an edit. Any
 * failure stays on the form as an error message.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.PaymentMethods.CreatePaymentMethod;
using SisInventarios.Application.UseCases.PaymentMethods.UpdatePaymentMethod;

namespace SisInventarios.WPF.ViewModels.PaymentMethods;

public partial class PaymentMethodFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly Guid _businessId;
    /// <summary>
    /// Set only from an existing DTO; its presence makes IsEditing true and selects the update
    /// command.
    /// </summary>
    private readonly Guid? _editId;
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowQuotasSection), nameof(ShowQuotasError), nameof(CanSave))]
    private bool _hasQuotas;

    [ObservableProperty]
    private bool _isEfectivo;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(CanSave))]
    private bool _isLoading;

    /// <summary>
    /// Hides the name error until the user types or tries to save, so an empty new form doesn't
    /// open already showing an error.
    /// </summary>
    private bool _nameTouched;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading => !IsLoading;
    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar Forma de Pago" : "Nueva Forma de Pago";
    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);
    public bool ShowQuotasSection => HasQuotas;
    public bool ShowQuotasError => HasQuotas && QuotaItems.Count == 0;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowNameError), nameof(CanSave))]
    private string _name = string.Empty;

    [ObservableProperty]
    private string _description = string.Empty;

    public ObservableCollection<PaymentQuotaItemViewModel> QuotaItems { get; } = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public PaymentMethodFormViewModel(
        IScopedMediator mediator,
        Guid businessId,
        PaymentMethodDto? existing,
        Action<bool> onSaved,
        Action onCancelled)
    {
        _mediator = mediator;
        _businessId = businessId;
        _onSaved = onSaved;
        _onCancelled = onCancelled;

        // QuotaItems is not an observable property, so without this handler adding or removing
        // rows would leave ShowQuotasError and CanSave out of date in the view.
        QuotaItems.CollectionChanged += (_, _) =>
        {
            OnPropertyChanged(nameof(ShowQuotasError));
            OnPropertyChanged(nameof(CanSave));
        };

        if (existing is not null)
        {
            _editId = existing.Id;
            // Assigns the backing fields directly, so no change notifications fire and
            // OnNameChanged doesn't mark the name as touched while the form loads.
            _name = existing.Name;
            _description = existing.Description ?? string.Empty;
            _hasQuotas = existing.HasQuotas;
            _isEfectivo = existing.IsEfectivo;

            foreach (var d in existing.Quotas)
            {
                QuotaItems.Add(new PaymentQuotaItemViewModel
                {
                    Id = d.Id,
                    Amount = d.Amount,
                    Interest = d.Interest,
                });
            }
        }
    }

    [RelayCommand]
    private void RemoveQuota(object? parameter)
    {
        if (parameter is not PaymentQuotaItemViewModel item) return;
        QuotaItems.Remove(item);
    }

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Marks the name as touched and refreshes both error flags, so an attempted save shows
        // every reason it was blocked.
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
        OnPropertyChanged(nameof(ShowQuotasError));

        if (!CanSave) return;

        // Validar amounts únicos en cuotas
        if (HasQuotas)
        {
            // Groups by Amount only, so two rows for 3 instalments with different interest still
            // count as duplicates and block the save.
            var duplicateAmounts = QuotaItems
                .GroupBy(q => q.Amount)
                .Any(g => g.Count() > 1);
            if (duplicateAmounts)
            {
                ErrorMessage = "Hay cuotas con la misma cantidad. Corregí los valores duplicados.";
                return;
            }
        }

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // When instalments are off, an empty list is sent even if rows remain in QuotaItems,
            // so those hidden rows are not saved.
            var quotas = HasQuotas
                ? QuotaItems
                    .Select(q => new PaymentQuotaInput(q.Amount, q.Interest))
                    .ToList()
                : (IReadOnlyList<PaymentQuotaInput>)Array.Empty<PaymentQuotaInput>();

            if (IsEditing)
            {
                await _mediator.Send(new UpdatePaymentMethodCommand(
                    _editId!.Value, _businessId, Name.Trim(),
                    string.IsNullOrWhiteSpace(Description) ? null : Description.Trim(),
                    HasQuotas, IsEfectivo, quotas));
            }
            else
            {
                await _mediator.Send(new CreatePaymentMethodCommand(
                    _businessId, Name.Trim(),
                    string.IsNullOrWhiteSpace(Description) ? null : Description.Trim(),
                    HasQuotas, IsEfectivo, quotas));
            }

            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // Shows the inner exception's message when there is one; only one level is unwrapped.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs on success and on failure alike, so the form never stays stuck in the loading
            // state.
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel() => _onCancelled();

    /// <summary>
    /// A name of only spaces fails this check, and so does HasQuotas true with zero rows; both
    /// notifications above keep this value current.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name)
                         && !IsLoading
                         && !(HasQuotas && QuotaItems.Count == 0);

    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
    }
}
