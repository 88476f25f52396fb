
namespace SisInventarios.WPF.Views.PaymentMethods;

public partial class PaymentMethodFormView : UserControl
{
    public PaymentMethodFormView()
    {
        InitializeComponent();

        // FIX: FocusManager can't find the name field in this complex layout,
        // so we focus it programmatically once the view is rendered.
        Loaded += (_, _) => NameField.Focus();
    }
}
