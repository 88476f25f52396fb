/*
 * Code-behind for the payment method list; it only builds its XAML content.
 */
namespace SisInventarios.WPF.Views.PaymentMethods;

public partial class PaymentMethodListView : UserControl
{
    public PaymentMethodListView()
    {
        InitializeComponent();
    }
}
