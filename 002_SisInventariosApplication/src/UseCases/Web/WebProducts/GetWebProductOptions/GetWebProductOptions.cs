/*
 * Fetches web product option DTOs for a business, with an optional product id to exclude, by
 * delegating the whole query to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductOptions;

public sealed record GetWebProductOptionsQuery(Guid BusinessId, Guid? ExcludeId)
    : IRequest<IReadOnlyList<WebProductOptionDto>>;

public sealed class GetWebProductOptionsHandler : IRequestHandler<GetWebProductOptionsQuery, IReadOnlyList<WebProductOptionDto>>
{
    private readonly IWebProductRepository _repo;
    public GetWebProductOptionsHandler(IWebProductRepository repo) => _repo = repo;

    /// <summary>
    /// ExcludeId is nullable and forwarded as given; how a null value is treated rests with the
    /// repository.
    /// </summary>
    public Task<IReadOnlyList<WebProductOptionDto>> Handle(GetWebProductOptionsQuery request, CancellationToken ct)
        => _repo.GetOptionsAsync(request.BusinessId, request.ExcludeId, ct);
}
