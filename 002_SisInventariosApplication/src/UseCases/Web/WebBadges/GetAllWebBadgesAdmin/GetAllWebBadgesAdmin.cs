/*
 * Returns the active web badges of one business by passing the business id to the repository. Its
 * task is returned directly, without awaiting or reshaping the list.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebBadges.GetAllWebBadgesAdmin;

public sealed record GetAllWebBadgesAdminQuery(Guid BusinessId) : IRequest<IReadOnlyList<WebBadgeDto>>;

public sealed class GetAllWebBadgesAdminHandler : IRequestHandler<GetAllWebBadgesAdminQuery, IReadOnlyList<WebBadgeDto>>
{
    private readonly IWebBadgeRepository _repo;
    public GetAllWebBadgesAdminHandler(IWebBadgeRepository repo) => _repo = repo;

    public Task<IReadOnlyList<WebBadgeDto>> Handle(GetAllWebBadgesAdminQuery request, CancellationToken ct)
        => _repo.GetAllActiveAsync(request.BusinessId, ct);
}
