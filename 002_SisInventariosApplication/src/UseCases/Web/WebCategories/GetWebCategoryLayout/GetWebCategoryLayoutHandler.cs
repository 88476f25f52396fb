/*
 * Returns a business's category layout string from the SEO settings repository, not the category
 * repository; no default is applied here, unlike the layout setter.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.GetWebCategoryLayout;

public sealed class GetWebCategoryLayoutHandler
    : IRequestHandler<GetWebCategoryLayoutQuery, string>
{
    private readonly IWebSeoSettingsRepository _repo;

    public GetWebCategoryLayoutHandler(IWebSeoSettingsRepository repo)
        => _repo = repo;

    public Task<string> Handle(GetWebCategoryLayoutQuery request, CancellationToken ct)
        => _repo.GetCategoryLayoutAsync(request.BusinessId, ct);
}
