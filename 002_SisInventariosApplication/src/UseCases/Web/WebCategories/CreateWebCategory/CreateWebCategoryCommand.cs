/*
 * MediatR request to create a web category for one business and user, returning the new id.
 */
using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebCategories.CreateWebCategory;

public sealed record CreateWebCategoryCommand(
    Guid BusinessId,
    Guid UserId,
    WebCategoryInput Data) : IRequest<Guid>;
