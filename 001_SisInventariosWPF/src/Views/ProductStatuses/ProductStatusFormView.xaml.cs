
namespace SisInventarios.WPF.Views.ProductStatuses;

public partial class ProductStatusFormView : UserControl
{
    public ProductStatusFormView()
    {
        InitializeComponent();

        // FIX: FocusManager can't find the name field in this complex layout,
        // so we focus it programmatically once the view is rendered.
        Loaded += (_, _) => NameField.Focus();
    }
}
