/*
 * Immutable records for web pages: a short row for admin lists, with display labels worked out
 * from its fields, and a full record for editing.
 */
using SisInventarios.Domain.Enums;

namespace SisInventarios.Application.DTOs.Web;

/// <summary>Página estática o preguntas frecuentes (lista en administración).</summary>
public sealed record WebPageListDto(
    Guid Id,
    string Slug,
    string Title,
    int PageType,
    bool ShowInFooter,
    bool IsPublished,
    int SortOrder)
{
    /// <summary>
    /// Only the Faq enum value gives "FAQ"; any other stored integer, even one outside the enum,
    /// shows as "Página".
    /// </summary>
    public string PageTypeLabel => PageType == (int)WebPageType.Faq ? "FAQ" : "Página";
    public string StatusLabel => IsPublished ? "Publicada" : "Borrador";
}

/// <summary>Página completa para editar.</summary>
public sealed record WebPageDto(
    Guid Id,
    string Slug,
    string Title,
    string? MetaTitle,
    string? MetaDescription,
    string? LongDescription,
    int PageType,
    bool ShowInFooter,
    int SortOrder,
    bool IsPublished);
