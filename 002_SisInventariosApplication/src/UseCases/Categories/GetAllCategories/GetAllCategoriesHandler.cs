/*
 * Returns the active categories of the query's business, passing the repository's task straight
 * through.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Categories.GetAllCategories;

public sealed class GetAllCategoriesHandler(ICategoryRepository repo)
    : IRequestHandler<GetAllCategoriesQuery, IReadOnlyList<CategoryDto>>
{
    public Task<IReadOnlyList<CategoryDto>> Handle(GetAllCategoriesQuery request, CancellationToken ct)
        => repo.GetAllActiveAsync(request.BusinessId, ct);
}
