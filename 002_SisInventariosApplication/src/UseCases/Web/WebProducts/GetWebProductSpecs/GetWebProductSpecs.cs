/*
 * Reads the spec entries of one web product as DTOs through the repository, as a MediatR query
 * keyed by a single product id.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductSpecs;

public sealed record GetWebProductSpecsQuery(Guid WebProductId)
    : IRequest<IReadOnlyList<WebProductSpecDto>>;

public sealed class GetWebProductSpecsHandler : IRequestHandler<GetWebProductSpecsQuery, IReadOnlyList<WebProductSpecDto>>
{
    private readonly IWebProductRepository _repo;
    public GetWebProductSpecsHandler(IWebProductRepository repo) => _repo = repo;

    /// <summary>
    /// The handler is a pass-through: it neither checks that the product exists nor reshapes the
    /// repository's list.
    /// </summary>
    public Task<IReadOnlyList<WebProductSpecDto>> Handle(GetWebProductSpecsQuery request, CancellationToken ct)
        => _repo.GetSpecsAsync(request.WebProductId, ct);
}
