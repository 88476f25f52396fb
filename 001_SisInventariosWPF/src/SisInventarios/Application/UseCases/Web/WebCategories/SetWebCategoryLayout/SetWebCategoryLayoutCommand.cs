/*
 * MediatR command carrying a business id, user id and layout string, returning no value.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryLayout;

public record SetWebCategoryLayoutCommand(Guid BusinessId, Guid UserId, string Layout) : IRequest;
