/*
 * Answers the all-categories query by passing the business id straight to the repository and
 * returning its list unchanged, with no auditing or filtering here.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebCategories.GetAllWebCategories;

public sealed class GetAllWebCategoriesHandler
    : IRequestHandler<GetAllWebCategoriesQuery, IReadOnlyList<WebCategoryDto>>
{
    private readonly IWebCategoryRepository _repo;

    public GetAllWebCategoriesHandler(IWebCategoryRepository repo)
        => _repo = repo;

    public Task<IReadOnlyList<WebCategoryDto>> Handle(GetAllWebCategoriesQuery request, CancellationToken ct)
        => _repo.GetAllAsync(request.BusinessId, ct);
}
