/*
 * MediatR query asking for every web category of one business as DTOs.
 */
using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebCategories.GetAllWebCategories;

public sealed record GetAllWebCategoriesQuery(Guid BusinessId) : IRequest<IReadOnlyList<WebCategoryDto>>;
