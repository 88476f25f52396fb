/*
 * Holds one label and value pair as an observable row, and the generated Label and Value
 * properties raise change notifications whenever either one is edited.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.WebPortal;

/// <summary>
/// Fila de especificación técnica mostrada en los paneles del portal WebPortal.
/// Permite que cada atributo (Label / Value) se renderice como un TextBox independiente
/// en lugar de un TextBlock monolítico, habilitando selección parcial y multi-línea.
/// </summary>
public partial class WebSpecRow : ObservableObject
{
    [ObservableProperty] private string _label = string.Empty;
    [ObservableProperty] private string _value = string.Empty;

    public WebSpecRow() { }
    /// <summary>
    /// Assigns the backing fields directly, so building a row raises no change notifications.
    /// </summary>
    public WebSpecRow(string label, string value) { _label = label; _value = value; }
}
