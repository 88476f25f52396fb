/*
 * Lists a business's web products as DTOs, optionally narrowed to one web category, by passing the
 * query straight to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebProducts.GetAllWebProducts;

public sealed record GetAllWebProductsQuery(Guid BusinessId, Guid? WebCategoryId)
    : IRequest<IReadOnlyList<WebProductDto>>;

public sealed class GetAllWebProductsHandler : IRequestHandler<GetAllWebProductsQuery, IReadOnlyList<WebProductDto>>
{
    private readonly IWebProductRepository _repo;
    public GetAllWebProductsHandler(IWebProductRepository repo) => _repo = repo;

    /// <summary>
    /// A null WebCategoryId is forwarded unchanged; the handler adds no filtering, sorting or
    /// mapping of its own.
    /// </summary>
    public Task<IReadOnlyList<WebProductDto>> Handle(GetAllWebProductsQuery request, CancellationToken ct)
        => _repo.GetAllAsync(request.BusinessId, request.WebCategoryId, ct);
}
