/*
 * One editable installment row, with a count and an interest value whose display labels follow
 * them; Id stays null until the row is saved.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.PaymentMethods;

public partial class PaymentQuotaItemViewModel : ObservableObject
{
    /// <summary>
    /// Id de la cuota en BD. Null = cuota nueva sin guardar.
    /// </summary>
    public Guid? Id { get; init; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(QuotaLabel))]
    private int _amount;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(InterestLabel))]
    private int _interest;

    public string QuotaLabel    => Amount == 1 ? "cuota" : "cuotas";
    /// <summary>
    /// A value of 0 gives "Sin interés"; any other value, such as 5, gives the suffix "% interés".
    /// </summary>
    public string InterestLabel => Interest == 0 ? "Sin interés" : "% interés";
}
