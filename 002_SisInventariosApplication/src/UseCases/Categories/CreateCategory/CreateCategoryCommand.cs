/*
 * Carries a new category's name and optional description for one business.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Categories.CreateCategory;

public sealed record CreateCategoryCommand(
    Guid BusinessId,
    string Name,
    string? Description) : IRequest<Unit>;
