/*
 * Code-behind for the category list view that only loads its markup.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Categories;

public partial class CategoryListView : UserControl
{
    public CategoryListView()
    {
        InitializeComponent();
    }
}
