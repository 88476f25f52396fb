
namespace SisInventarios.WPF.Views.Roles;

public partial class RoleFormView : UserControl
{
    public RoleFormView()
    {
        InitializeComponent();

        // FIX: FocusManager can't find the name field in this complex layout,
        // so we focus it programmatically once the view is rendered.
        Loaded += (_, _) => NameField.Focus();
    }
}
