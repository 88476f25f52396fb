/*
 * MediatR request to store a business's category layout, recorded with the user id.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryLayout;

public sealed record SetWebCategoryLayoutCommand(
    Guid BusinessId,
    Guid UserId,
    string Layout) : IRequest<Unit>;
