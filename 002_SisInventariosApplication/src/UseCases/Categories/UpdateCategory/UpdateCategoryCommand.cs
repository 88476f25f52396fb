/*
 * Command with the new name and description for a category.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Categories.UpdateCategory;

public sealed record UpdateCategoryCommand(
    Guid Id,
    Guid BusinessId,
    string Name,
    string? Description) : IRequest<Unit>;
