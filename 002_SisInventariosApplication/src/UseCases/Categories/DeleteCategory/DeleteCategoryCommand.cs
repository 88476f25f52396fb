/*
 * Command carrying the id of the category to delete.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Categories.DeleteCategory;

public sealed record DeleteCategoryCommand(Guid Id) : IRequest<Unit>;
