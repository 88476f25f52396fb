/*
 * Code-behind for the web category form; focuses the name field when loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebCategoryFormView : UserControl
{
    public WebCategoryFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => NameField.Focus();
    }
}
