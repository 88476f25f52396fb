/*
 * Immutable record of one logged request path, with optional referer and user agent and the time
 * it was logged.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record Web404LogDto(
    Guid Id,
    string Path,
    string? Referer,
    string? UserAgent,
    DateTime Timestamp
);
