/*
 * Lists the web pages of one business through MediatR: the handler passes the query's BusinessId
 * and the cancellation token straight to the repository and returns its read-only list unchanged.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebPages;

public sealed record GetWebPagesQuery(Guid BusinessId) : IRequest<IReadOnlyList<WebPageListDto>>;

public sealed class GetWebPagesHandler : IRequestHandler<GetWebPagesQuery, IReadOnlyList<WebPageListDto>>
{
    private readonly IWebPageRepository _repo;
    public GetWebPagesHandler(IWebPageRepository repo) => _repo = repo;

    public Task<IReadOnlyList<WebPageListDto>> Handle(GetWebPagesQuery r, CancellationToken ct)
        => _repo.GetAllAsync(r.BusinessId, ct);
}
