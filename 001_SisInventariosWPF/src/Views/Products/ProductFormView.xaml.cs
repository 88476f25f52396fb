/*
 * Moves keyboard focus to the code field each time the form loads.
 */
namespace SisInventarios.WPF.Views.Products;

public partial class ProductFormView : UserControl
{
    public ProductFormView()
    {
        InitializeComponent();

        Loaded += (_, _) => CodeField.Focus();
    }
}
