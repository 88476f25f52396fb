namespace SisInventarios.Infrastructure.Data.Entities;

public class WebAuditLog
{
    public Guid IdWebAuditLog { get; set; }
    public Guid IdBussines { get; set; }
    public Guid UserId { get; set; }
    public string EntityType { get; set; } = "";
    public Guid EntityId { get; set; }
    public WebAuditAction Action { get; set; }
    public string? EntityName { get; set; }
    /// <summary>JSON con los valores previos para Update y Delete. NULL para Create.</summary>
    public string? ChangesJson { get; set; }
    public DateTime Timestamp { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
