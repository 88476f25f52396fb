/*
 * Returns a business's SEO settings by passing the query's business ID to the settings repository
 * and handing back its task directly, without awaiting or changing the result.
 */
namespace SisInventarios.Application.UseCases.Web.WebSeo.GetWebSeoSettings;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

public sealed class GetWebSeoSettingsHandler : IRequestHandler<GetWebSeoSettingsQuery, WebSeoSettingsDto>
{
    private readonly IWebSeoSettingsRepository _repo;

    public GetWebSeoSettingsHandler(IWebSeoSettingsRepository repo)
    {
        _repo = repo;
    }

    public Task<WebSeoSettingsDto> Handle(GetWebSeoSettingsQuery request, CancellationToken ct)
        => _repo.GetAsync(request.BusinessId, ct);
}
