/*
 * Code-behind for an edit view that moves keyboard focus to the amount field once the control
 * loads.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.BranchOffices;

public partial class SmallBoxEditView : UserControl
{
    public SmallBoxEditView()
    {
        InitializeComponent();
        Loaded += (_, _) => AmountField.Focus();
    }
}
