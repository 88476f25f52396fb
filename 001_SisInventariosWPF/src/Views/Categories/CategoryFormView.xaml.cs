/*
 * Code-behind for a category form that moves keyboard focus to the name field once the control
 * loads.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Categories;

public partial class CategoryFormView : UserControl
{
    public CategoryFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => NameField.Focus();
    }
}
