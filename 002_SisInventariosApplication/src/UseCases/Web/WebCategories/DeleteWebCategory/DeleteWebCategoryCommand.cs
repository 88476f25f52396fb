/*
 * MediatR request to delete one category by id; the business and user ids feed the audit entry.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.DeleteWebCategory;

public sealed record DeleteWebCategoryCommand(Guid Id, Guid BusinessId, Guid UserId) : IRequest<Unit>;
