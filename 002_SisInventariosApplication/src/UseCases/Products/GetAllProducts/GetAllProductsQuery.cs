/*
 * Lists the active products of one business by forwarding the business id to the repository. Its
 * task is returned unchanged, so all DTO shaping happens in the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Products.GetAllProducts;

public sealed record GetAllProductsQuery(Guid BusinessId) : IRequest<IReadOnlyList<ProductDto>>;

public sealed class GetAllProductsHandler(IProductRepository repo)
    : IRequestHandler<GetAllProductsQuery, IReadOnlyList<ProductDto>>
{
    public Task<IReadOnlyList<ProductDto>> Handle(GetAllProductsQuery request, CancellationToken ct)
        => repo.GetAllActiveAsync(request.BusinessId, ct);
}
