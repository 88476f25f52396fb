/*
 * Crops an image to a fixed aspect ratio before it is uploaded. The crop rectangle is the largest one of the given
 * ratio that fits the image, shrunk by the zoom slider and moved by the two position sliders; the preview shows the
 * crop itself. Aceptar encodes the crop (PNG for .png files, JPEG otherwise) into CroppedBytes; Cancelar leaves it null.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class CropImageWindow : Window
{
    private readonly BitmapSource _source;
    private readonly double _aspectRatio;
    private readonly bool _png;

    public byte[]? CroppedBytes { get; private set; }

    public CropImageWindow(string filePath, double aspectRatio)
    {
        InitializeComponent();
        _aspectRatio = aspectRatio > 0 ? aspectRatio : 1d;
        _png = string.Equals(Path.GetExtension(filePath), ".png", StringComparison.OrdinalIgnoreCase);

        var bmp = new BitmapImage();
        bmp.BeginInit();
        bmp.CacheOption = BitmapCacheOption.OnLoad;   // no deja el archivo bloqueado
        bmp.UriSource = new Uri(Path.GetFullPath(filePath), UriKind.Absolute);
        bmp.EndInit();
        bmp.Freeze();
        _source = bmp;

        UpdatePreview();
    }

    /// <summary>
    /// Asks for one image file and lets the user crop it; null when either dialog is cancelled.
    /// </summary>
    public static byte[]? PickAndCrop(double aspectRatio)
    {
        var dlg = new OpenFileDialog
        {
            Title = "Elegí una imagen",
            Filter = "Imágenes (*.jpg;*.jpeg;*.png;*.webp;*.bmp)|*.jpg;*.jpeg;*.png;*.webp;*.bmp",
        };
        if (dlg.ShowDialog() != true) return null;

        var cropWindow = new CropImageWindow(dlg.FileName, aspectRatio);
        var owner = System.Windows.Application.Current?.MainWindow;
        if (owner is not null && !ReferenceEquals(owner, cropWindow))
            cropWindow.Owner = owner;
        return cropWindow.ShowDialog() == true ? cropWindow.CroppedBytes : null;
    }

    private Int32Rect CropRect()
    {
        int w = _source.PixelWidth, h = _source.PixelHeight;
        // Rectángulo más grande con la proporción pedida que entra en la imagen, reducido por el zoom.
        double cw = Math.Min(w, h * _aspectRatio);
        double ch = cw / _aspectRatio;
        cw /= ZoomSlider.Value;
        ch /= ZoomSlider.Value;
        int iw = Math.Max(1, (int)Math.Round(cw));
        int ih = Math.Max(1, (int)Math.Round(ch));
        int x = (int)Math.Round((w - iw) * XSlider.Value);
        int y = (int)Math.Round((h - ih) * YSlider.Value);
        return new Int32Rect(x, y, iw, ih);
    }

    private void UpdatePreview()
    {
        if (_source is null) return;
        var rect = CropRect();
        PreviewImage.Source = new CroppedBitmap(_source, rect);
        SizeText.Text = $"{rect.Width} × {rect.Height} px";
    }

    private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => UpdatePreview();

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        BitmapEncoder encoder = _png ? new PngBitmapEncoder() : new JpegBitmapEncoder { QualityLevel = 90 };
        encoder.Frames.Add(BitmapFrame.Create(new CroppedBitmap(_source, CropRect())));
        using var ms = new MemoryStream();
        encoder.Save(ms);
        CroppedBytes = ms.ToArray();
        DialogResult = true;
    }
}
