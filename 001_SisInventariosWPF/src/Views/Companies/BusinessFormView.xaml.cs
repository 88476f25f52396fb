/*
 * Code-behind for the business form that moves keyboard focus to the name field once the control
 * loads.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Companies;

public partial class BusinessFormView : UserControl
{
    public BusinessFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => NameField.Focus();
    }
}
