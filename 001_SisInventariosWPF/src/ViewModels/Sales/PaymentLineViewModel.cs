/*
 * Holds one payment line of a sale: the payment method, plus an observable amount, interest
 * percentage and quota count that feed a display label.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.Sales;

public partial class PaymentLineViewModel : ObservableObject
{
    public Guid TypePaymentId { get; init; }
    public string MethodName { get; init; } = string.Empty;

    [ObservableProperty]
    private decimal _amount;

    [ObservableProperty]
    private decimal _interestPercentage;

    [ObservableProperty]
    private int _quotaCount;

    /// <summary>
    /// A QuotaCount of zero or below shows only MethodName, while 3 quotas at 5 give "MethodName (3
    /// cuotas, 5%)".
    /// </summary>
    public string Label =>
        QuotaCount > 0
            ? $"{MethodName} ({QuotaCount} cuotas, {InterestPercentage}%)"
            : MethodName;
}
