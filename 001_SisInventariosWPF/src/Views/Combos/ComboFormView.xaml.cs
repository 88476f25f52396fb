/*
 * Code-behind for the combo form that moves keyboard focus to the name field on load.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Combos;

public partial class ComboFormView : UserControl
{
    public ComboFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => NameField.Focus();
    }
}
