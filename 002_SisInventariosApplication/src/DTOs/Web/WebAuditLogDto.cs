using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.DTOs.Web;

/// <summary>
/// DTO de un evento de auditoría del portal, ya resuelto para mostrar: etiquetas,
/// íconos y colores calculados.
/// </summary>
public sealed record WebAuditLogDto(
    Guid Id,
    string UserName,
    string EntityType,
    string EntityName,
    string? Changes,
    int Action,
    DateTime Timestamp)
{
    public bool HasChanges => !string.IsNullOrWhiteSpace(Changes);

    public string ChangesDisplay => Changes ?? string.Empty;

    /// <summary>Acción en forma verbal: "Creó", "Editó", etc.</summary>
    public string ActionLabel => (WebAuditActionType)Action switch
    {
        WebAuditActionType.Create => "Creó",
        WebAuditActionType.Update => "Editó",
        WebAuditActionType.Delete => "Eliminó",
        WebAuditActionType.Publish => "Publicó",
        WebAuditActionType.Unpublish => "Despublicó",
        _ => "Acción"
    };

    /// <summary>Nombre legible del tipo de entidad: "producto", "etiqueta", etc.</summary>
    public string EntityLabel => EntityType switch
    {
        "WebProduct" => "producto",
        "WebCategory" => "categoría",
        "WebBadge" => "etiqueta",
        "WebPage" => "página",
        "WebHomeConfig" => "Home del portal",
        "WebSeoSettings" => "configuración SEO",
        _ => EntityType
    };

    private string Article => EntityType switch
    {
        "WebProduct" => "el",           // producto
        "WebHomeConfig" => "el",        // Home del portal
        _ => "la"                       // categoría, etiqueta, página
    };

    /// <summary>"producto «Ram DDR4»" o solo "Home del portal" si no hay nombre.</summary>
    public string EntityDisplay => string.IsNullOrWhiteSpace(EntityName)
        ? EntityLabel
        : $"{EntityLabel} «{EntityName}»";

    /// <summary>
    /// Resumen en castellano listo para mostrar: "Creó el producto «Ram DDR4»" o,
    /// sin nombre, "Editó el Home del portal".
    /// </summary>
    public string Summary => $"{ActionLabel} {Article} {EntityDisplay}";

    /// <summary>Nombre del ícono según la acción.</summary>
    public string ActionIcon => (WebAuditActionType)Action switch
    {
        WebAuditActionType.Create => "AddCircle24",
        WebAuditActionType.Update => "Edit24",
        WebAuditActionType.Delete => "Delete24",
        WebAuditActionType.Publish => "Eye24",
        WebAuditActionType.Unpublish => "EyeOff24",
        _ => "Info24"
    };

    /// <summary>Color de fondo del avatar de la acción.</summary>
    public string ActionColor => (WebAuditActionType)Action switch
    {
        WebAuditActionType.Create => "#27AE60",
        WebAuditActionType.Update => "#0078D4",
        WebAuditActionType.Delete => "#E74C3C",
        WebAuditActionType.Publish => "#27AE60",
        WebAuditActionType.Unpublish => "#C55A11",
        _ => "#888888"
    };

    /// <summary>Inicial del usuario para el avatar izquierdo.</summary>
    public string UserInitial =>
        string.IsNullOrWhiteSpace(UserName) ? "?" : UserName.Trim()[..1].ToUpperInvariant();
}
