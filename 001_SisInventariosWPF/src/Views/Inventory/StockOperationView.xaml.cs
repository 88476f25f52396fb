/*
 * Code-behind for the stock operation view that moves keyboard focus to the quantity field once
 * the control loads.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Inventory;

public partial class StockOperationView : UserControl
{
    public StockOperationView()
    {
        InitializeComponent();
        Loaded += (_, _) => QuantityField.Focus();
    }
}
