using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SisInventarios.WPF.Common
{
    /// <summary>
    /// Normalización de slugs (NFD + quitar diacríticos + solo [a-z0-9-]) para
    /// que el slug que genera el backoffice coincida con el ya usado en base de datos.
    /// </summary>
    public static partial class Slugifier
    {
        public static string Slugify(string? input)
        {
            if (string.IsNullOrWhiteSpace(input)) return string.Empty;

            var normalized = input.Trim().ToLowerInvariant().Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder(normalized.Length);
            foreach (var c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            }
            var stripped = sb.ToString().Normalize(NormalizationForm.FormC);

            stripped = NonAlphanumeric().Replace(stripped, "-");
            stripped = MultipleDashes().Replace(stripped, "-");
            return stripped.Trim('-');
        }

        [GeneratedRegex("[^a-z0-9]+")]
        private static partial Regex NonAlphanumeric();

        [GeneratedRegex("-{2,}")]
        private static partial Regex MultipleDashes();
    }
}
