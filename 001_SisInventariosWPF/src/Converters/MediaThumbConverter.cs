using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SisInventarios.WPF.Converters
{
    /// <summary>
    /// Convierte el nombre de la imagen de producto que guarda la API en el
    /// backoffice (p. ej. "pokemon-base-set-booster-box" o un nombre de archivo
    /// con extensión) en un <see cref="BitmapImage"/> listo para enlazar, usando
    /// las rutas /media/base.ext y /media/base-thumb.jpg.
    /// </summary>
    public sealed class MediaThumbConverter : IValueConverter
    {
        public static string ApiBase = "";

        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not string img || string.IsNullOrWhiteSpace(img) || string.IsNullOrEmpty(ApiBase))
                return null;

            var tier = parameter as string ?? "thumb";
            var uri = System.Text.RegularExpressions.Regex.IsMatch(img,
                      @"\.(webp|jpe?g|png|gif|avif)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                ? $"{ApiBase}/media/{img}"
                : $"{ApiBase}/media/{img}-{tier}.jpg";

            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;   // libera el archivo al terminar (no bloquea)
                bmp.UriSource = new Uri(uri, UriKind.Absolute);
                bmp.EndInit();
                return bmp;
            }
            catch { return null; }
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
