/*
 * MediatR query that takes a business id and returns that business's category layout as a string.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Web.WebCategories.GetWebCategoryLayout;

public record GetWebCategoryLayoutQuery(Guid BusinessId) : IRequest<string>;
