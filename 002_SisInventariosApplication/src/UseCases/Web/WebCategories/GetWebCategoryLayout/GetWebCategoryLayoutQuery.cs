/*
 * MediatR query for the category layout name of one business.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Web.WebCategories.GetWebCategoryLayout;

public sealed record GetWebCategoryLayoutQuery(Guid BusinessId) : IRequest<string>;
