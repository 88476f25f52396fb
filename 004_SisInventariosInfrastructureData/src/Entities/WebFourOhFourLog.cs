/*
 * Records one request to a missing path on a business's website, with the optional Referer and
 * UserAgent and the time it happened.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebFourOhFourLog
{
    public Guid IdWebFourOhFourLog { get; set; }

    public Guid IdBussines { get; set; }

    public string Path { get; set; } = "";

    public string? Referer { get; set; }

    public string? UserAgent { get; set; }

    public DateTime Timestamp { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
