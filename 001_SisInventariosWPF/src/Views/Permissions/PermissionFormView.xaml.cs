
namespace SisInventarios.WPF.Views.Permissions;

public partial class PermissionFormView : UserControl
{
    public PermissionFormView()
    {
        InitializeComponent();

        // FIX: FocusManager can't find the name field in this complex layout,
        // so we focus it programmatically once the view is rendered.
        Loaded += (_, _) => NameField.Focus();
    }
}
