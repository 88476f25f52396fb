using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace SisInventarios.Infrastructure.Data;

/// <summary>
/// Arma el texto de cambios ("Etiqueta: antes → después", uno por línea) de los campos
/// auditados de una entidad rastreada; null cuando nada cambió.
/// </summary>
public static class AuditDiffHelper
{
    public static string? Build(EntityEntry entry, (string Prop, string Label)[] fields)
    {
        var changes = new List<string>();
        foreach (var (prop, label) in fields)
        {
            var original = entry.Property(prop).OriginalValue;
            var current = entry.Property(prop).CurrentValue;
            if (!Equals(original, current))
                changes.Add($"{label}: {Fmt(original)} → {Fmt(current)}");
        }
        return changes.Count == 0 ? null : string.Join("\n", changes);
    }

    private static string Fmt(object? v) => v is null || (v is string s && string.IsNullOrWhiteSpace(s)) ? "(vacío)" : v.ToString() ?? "(vacío)";
}
