using System;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
namespace SisInventarios.WPF.ViewModels.WebPortal;

/// <summary>
/// Editor de una diapositiva del carrusel hero con vista previa.
/// </summary>
public partial class WebSlideRow : ObservableObject
{
    [ObservableProperty,
     NotifyPropertyChangedFor(nameof(HasImage))]
    private string _imagePath;

    [ObservableProperty] private string _title;
    [ObservableProperty] private string _subtitle;
    [ObservableProperty] private string _ctaLabel;
    [ObservableProperty] private string _linkUrl;
    [ObservableProperty] private Guid? _webProductId;

    /// <summary>Imagen para la vista previa.</summary>
    [ObservableProperty] private ImageSource? _preview;

    public bool HasImage => !string.IsNullOrWhiteSpace(ImagePath);
}
