/*
 * MediatR request to publish or unpublish one category, with business and user ids for auditing.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryPublished;

public sealed record SetWebCategoryPublishedCommand(Guid Id, Guid BusinessId, Guid UserId, bool Published) : IRequest<Unit>;
