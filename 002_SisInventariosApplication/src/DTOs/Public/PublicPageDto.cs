/*
 * Records for a public page and for a slug-and-title link to one, where PageType is a plain int.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicPageDto(
    string Slug,
    string Title,
    string MetaTitle,
    string MetaDescription,
    string Body,
    int PageType);

public sealed record PublicPageLinkDto(
    string Slug,
    string Title);
