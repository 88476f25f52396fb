/*
 * Code-behind for the web product form; focuses the name field when loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebProductFormView : UserControl
{
    public WebProductFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => NameField.Focus();
    }
}
