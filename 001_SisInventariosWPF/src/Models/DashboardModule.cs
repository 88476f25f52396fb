using System.Collections.Generic;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.Models
{
    /// <summary>
    /// Definición estática de un módulo de la pantalla Dashboard.
    /// </summary>
    public sealed record DashboardModule(
        string NavigationKey,
        string Title,
        string Subtitle,
        string AccentColor,          // hex, p.ej. "#2A6FD6"
        SymbolRegular Symbol,
        IReadOnlyList<string> ScreenButtonNames,
        bool RequiresSysAdmin = false,
        string Section = ""          // cabecera de grupo (p.ej. "BACKOFFICE")
    );
}
