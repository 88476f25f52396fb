/*
 * Sealed positional record with value equality; only the two meta strings and LongDescription may
 * be null.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebPageInput(
    string Slug,
    string Title,
    string? MetaTitle,
    string? MetaDescription,
    string? LongDescription,
    int PageType,
    bool ShowInFooter,
    int SortOrder
);
