/*
 * Reads a business's web home configuration by handing the business id straight to the repository
 * and returning its task as is.
 */
using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebHome.GetWebHomeConfig;

public sealed record GetWebHomeConfigQuery(Guid BusinessId) : IRequest<WebHomeConfigDto>;

public sealed class GetWebHomeConfigHandler : IRequestHandler<GetWebHomeConfigQuery, WebHomeConfigDto>
{
    private readonly SisInventarios.Application.Common.Interfaces.IWebHomeRepository _repo;
    public GetWebHomeConfigHandler(SisInventarios.Application.Common.Interfaces.IWebHomeRepository repo) => _repo = repo;
    /// <summary>
    /// Returning the repository's task directly avoids wrapping it in another async method.
    /// </summary>
    public Task<WebHomeConfigDto> Handle(GetWebHomeConfigQuery request, CancellationToken ct)
        => _repo.GetAsync(request.BusinessId, ct);
}
