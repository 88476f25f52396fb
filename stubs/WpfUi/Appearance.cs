// Stand-in for the WPF-UI package: application theme names and the theme service the client calls.
namespace Wpf.Ui.Appearance
{
    public enum ApplicationTheme
    {
        Light,
        Dark,
    }
}

namespace Wpf.Ui
{
    using System.Linq;
    using Wpf.Ui.Appearance;
    using Wpf.Ui.Markup;

    public interface IThemeService
    {
        void SetTheme(ApplicationTheme theme);
    }

    /// <summary>Sets the theme on the application's <see cref="ThemesDictionary"/>, if it has one.</summary>
    public class ThemeService : IThemeService
    {
        public void SetTheme(ApplicationTheme theme)
        {
            var themes = System.Windows.Application.Current?.Resources.MergedDictionaries.OfType<ThemesDictionary>().FirstOrDefault();
            if (themes is not null)
                themes.Theme = theme;
        }
    }
}

namespace Wpf.Ui.Markup
{
    using System.Windows;
    using System.Windows.Media;
    using Wpf.Ui.Appearance;

    /// <summary>Theme resources: window background and text brushes for the chosen theme.</summary>
    public class ThemesDictionary : ResourceDictionary
    {
        private ApplicationTheme _theme;

        public ThemesDictionary() => Theme = ApplicationTheme.Light;

        public ApplicationTheme Theme
        {
            get => _theme;
            set
            {
                _theme = value;
                var dark = value == ApplicationTheme.Dark;
                this[SystemColors.WindowBrushKey] = new SolidColorBrush(dark ? Color.FromRgb(0x20, 0x20, 0x20) : Colors.White);
                this[SystemColors.WindowTextBrushKey] = new SolidColorBrush(dark ? Colors.White : Colors.Black);
            }
        }
    }

    /// <summary>Control styles; the stand-in keeps the WPF defaults.</summary>
    public class ControlsDictionary : ResourceDictionary
    {
    }
}
