using System.Text;
using System.Text.RegularExpressions;

namespace SisInventarios.Application.Common;

/// <summary>Convierte un nombre en un slug URL-safe para clientes tipo <c>/{empresa}/login</c>.</summary>
public static partial class Slugifier
{
    public static string Slugify(string? input)
    {
        if (string.IsNullOrWhiteSpace(input)) return string.Empty;

        // Remover diacríticos (tildes, etc.)
        var normalized = input.Trim().ToLowerInvariant().Normalize(NormalizationForm.FormD);
        var sb = new StringBuilder(normalized.Length);
        foreach (var c in normalized)
        {
            if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c)
                != System.Globalization.UnicodeCategory.NonSpacingMark)
                sb.Append(c);
        }
        var cleaned = sb.ToString().Normalize(NormalizationForm.FormC);

        // Reemplazos: solo letras/números se conservan, los demás pasan a guión
        cleaned = NonAlphanumeric().Replace(cleaned, "-");
        cleaned = MultipleDashes().Replace(cleaned, "-");
        return cleaned.Trim('-');
    }

    [GeneratedRegex(@"[^a-z0-9]+")]
    private static partial Regex NonAlphanumeric();

    [GeneratedRegex(@"-{2,}")]
    private static partial Regex MultipleDashes();
}
