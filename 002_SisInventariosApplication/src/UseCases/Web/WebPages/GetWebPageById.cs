/*
 * Fetches one web page by id as a WebPageDto, forwarding straight to the repository. The result is
 * nullable, so callers must handle a page that is not found.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebPages;

public sealed record GetWebPageByIdQuery(Guid Id) : IRequest<WebPageDto?>;

public sealed class GetWebPageByIdHandler : IRequestHandler<GetWebPageByIdQuery, WebPageDto?>
{
    private readonly IWebPageRepository _repo;
    public GetWebPageByIdHandler(IWebPageRepository repo) => _repo = repo;

    public Task<WebPageDto?> Handle(GetWebPageByIdQuery r, CancellationToken ct)
        => _repo.GetByIdAsync(r.Id, ct);
}
