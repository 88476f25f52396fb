using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace SisInventarios.WPF.Converters
{
    /// <summary>
    /// Convierte el total de solicitudes pendientes en la insignia del ícono de la barra de
    /// tareas (TaskbarItemInfo.Overlay): un círculo con el número; nada cuando es 0.
    /// </summary>
    public sealed class TaskbarBadgeConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not int count || count <= 0)
                return null;

            var text = new FormattedText(count.ToString(culture), culture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 10, Brushes.White, 1.0);
            var drawing = new DrawingGroup();
            using (var dc = drawing.Open())
            {
                dc.DrawEllipse(Brushes.Crimson, null, new Point(8, 8), 8, 8);
                dc.DrawText(text, new Point(8 - text.Width / 2, 8 - text.Height / 2));
            }
            return new DrawingImage(drawing);
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
