/*
 * Keeps the screen combo box's dropdown open while the user edits its text, so the matching
 * entries stay visible.
 */
using System.Windows.Input;

namespace SisInventarios.WPF.Views.Permissions;

public partial class PermissionListView : UserControl
{
    public PermissionListView()
    {
        InitializeComponent();
    }

    // Abre el dropdown automáticamente al escribir → activa el autocompletado nativo
    private void ScreenComboBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
        ((System.Windows.Controls.ComboBox)sender).IsDropDownOpen = true;
    }

    private void ScreenComboBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        // Backspace and Delete produce no text input event, so they are handled here instead.
        if (e.Key == Key.Back || e.Key == Key.Delete)
            ((System.Windows.Controls.ComboBox)sender).IsDropDownOpen = true;
    }
}
