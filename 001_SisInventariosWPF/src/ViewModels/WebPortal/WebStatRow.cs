using CommunityToolkit.Mvvm.ComponentModel;
namespace SisInventarios.WPF.ViewModels.WebPortal;

/// <summary>
/// Fila de la franja de estadísticas (valor + etiqueta).
/// </summary>
public partial class WebStatRow : ObservableObject
{
    [ObservableProperty] private string _value;
    [ObservableProperty] private string _label;
}
