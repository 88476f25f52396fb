/*
 * Returns the related-product ids of one web product as a plain list of Guids, taken straight from
 * the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductRelatedIds;

public sealed record GetWebProductRelatedIdsQuery(Guid WebProductId) : IRequest<IReadOnlyList<Guid>>;

public sealed class GetWebProductRelatedIdsHandler : IRequestHandler<GetWebProductRelatedIdsQuery, IReadOnlyList<Guid>>
{
    private readonly IWebProductRepository _repo;
    public GetWebProductRelatedIdsHandler(IWebProductRepository repo) => _repo = repo;

    /// <summary>
    /// No DTO mapping happens here; callers get bare ids and must look up any details separately.
    /// </summary>
    public Task<IReadOnlyList<Guid>> Handle(GetWebProductRelatedIdsQuery request, CancellationToken ct)
        => _repo.GetRelatedIdsAsync(request.WebProductId, ct);
}
