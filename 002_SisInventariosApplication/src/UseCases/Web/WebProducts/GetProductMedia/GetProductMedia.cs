/*
 * Returns the media entries of one web product as DTOs, read through the repository with no extra
 * logic in the handler.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebProducts.GetProductMedia;

public sealed record GetProductMediaQuery(Guid WebProductId) : IRequest<IReadOnlyList<WebProductMediaDto>>;

public sealed class GetProductMediaHandler : IRequestHandler<GetProductMediaQuery, IReadOnlyList<WebProductMediaDto>>
{
    private readonly IWebProductRepository _repo;
    public GetProductMediaHandler(IWebProductRepository repo) => _repo = repo;

    /// <summary>
    /// The repository's task is returned directly without awaiting, so its results and exceptions
    /// reach the caller unchanged.
    /// </summary>
    public Task<IReadOnlyList<WebProductMediaDto>> Handle(GetProductMediaQuery request, CancellationToken ct)
        => _repo.GetMediaAsync(request.WebProductId, ct);
}
