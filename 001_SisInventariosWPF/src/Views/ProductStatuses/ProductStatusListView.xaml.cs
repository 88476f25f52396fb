/*
 * Code-behind for the product status list; it only builds its XAML content.
 */
namespace SisInventarios.WPF.Views.ProductStatuses;

public partial class ProductStatusListView : UserControl
{
    public ProductStatusListView()
    {
        InitializeComponent();
    }
}
