/*
 * Code-behind for a form view that moves keyboard focus to the name field once the control loads.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.BranchOffices;

public partial class BranchOfficeFormView : UserControl
{
    public BranchOfficeFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => NameField.Focus();
    }
}
