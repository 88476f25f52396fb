/*
 * A navigation button control whose dependency properties are set from XAML and which works out
 * for itself whether it is active. ModuleKey and CurrentKey share the OnKeyChanged callback, so a
 * change to either one makes the button compare them again. IsActive is registered read-only:
 * bindings, styles and triggers can read it, but only this class can write it, through its private
 * key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.Controls
{
    public partial class NavButton : UserControl
    {
        public NavButton()
        {
            InitializeComponent();
        }

        public SymbolRegular Icon
        {
            get => (SymbolRegular)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string ModuleKey
        {
            get => (string)GetValue(ModuleKeyProperty);
            set => SetValue(ModuleKeyProperty, value);
        }

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string CurrentKey
        {
            get => (string)GetValue(CurrentKeyProperty);
            set => SetValue(CurrentKeyProperty, value);
        }

        /// <summary>false en modo pastilla (sidebar minimizado): solo icono.</summary>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>Contador llamativo (alertas). 0 = sin distintivo.</summary>
        public int BadgeCount
        {
            get => (int)GetValue(BadgeCountProperty);
            set => SetValue(BadgeCountProperty, value);
        }

        /// <summary>
        /// The setter goes through IsActivePropertyKey, because calling SetValue with the public
        /// IsActiveProperty of a read-only property throws in WPF.
        /// </summary>
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            private set => SetValue(IsActivePropertyKey, value);
        }

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(SymbolRegular), typeof(NavButton),
                new PropertyMetadata(SymbolRegular.Empty));

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(NavButton),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ModuleKeyProperty =
            DependencyProperty.Register(nameof(ModuleKey), typeof(string), typeof(NavButton),
                new PropertyMetadata(string.Empty, OnKeyChanged));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(NavButton),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CurrentKeyProperty =
            DependencyProperty.Register(nameof(CurrentKey), typeof(string), typeof(NavButton),
                new PropertyMetadata(string.Empty, OnKeyChanged));

        /// <summary>
        /// Defaults to true, so the full label shows unless the sidebar turns this off.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(NavButton),
                new PropertyMetadata(true));

        public static readonly DependencyProperty BadgeCountProperty =
            DependencyProperty.Register(nameof(BadgeCount), typeof(int), typeof(NavButton),
                new PropertyMetadata(0));

        /// <summary>
        /// The key stays private so that only OnKeyChanged can change IsActive.
        /// </summary>
        private static readonly DependencyPropertyKey IsActivePropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(IsActive), typeof(bool), typeof(NavButton),
                new PropertyMetadata(false));

        /// <summary>
        /// The public read-only handle that XAML bindings and triggers use to react to the active
        /// state.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = IsActivePropertyKey.DependencyProperty;

        /// <summary>
        /// WPF calls this only when a value actually changes, so IsActive stays false at its
        /// default until a key is set. The comparison is ordinal and case-sensitive: ModuleKey
        /// "Inventario" with CurrentKey "inventario" gives false. An empty ModuleKey is never
        /// active, even when CurrentKey is also empty, so buttons with no key don't all light up
        /// while both keys still hold their empty defaults.
        /// </summary>
        private static void OnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var btn = (NavButton)d;
            btn.IsActive = !string.IsNullOrEmpty(btn.ModuleKey)
                           && string.Equals(btn.ModuleKey, btn.CurrentKey, StringComparison.Ordinal);
        }
    }
}
