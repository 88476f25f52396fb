/*
 * Query for a business's active categories.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Categories.GetAllCategories;

public sealed record GetAllCategoriesQuery(Guid BusinessId) : IRequest<IReadOnlyList<CategoryDto>>;
