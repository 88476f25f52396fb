using CommunityToolkit.Mvvm.ComponentModel;
namespace SisInventarios.WPF.ViewModels.WebPortal;

/// <summary>
/// Fila de la franja de marcas (texto + enlace opcional).
/// </summary>
public partial class WebBrandRow : ObservableObject
{
    [ObservableProperty] private string _name;
    [ObservableProperty] private string _linkUrl;
}
