/*
 * Updates a product's category, code, name, description and per-status price list in a single
 * repository call. The price list is passed as given, so whether existing prices are replaced or
 * merged is decided by the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Products.UpdateProduct;

public sealed record UpdateProductCommand(
    Guid Id,
    Guid CategoryId,
    string Code,
    string Name,
    string? Description,
    IReadOnlyList<ProductStatusPriceInput> Prices) : IRequest<Unit>;

public sealed class UpdateProductHandler(IProductRepository repo)
    : IRequestHandler<UpdateProductCommand, Unit>
{
    public async Task<Unit> Handle(UpdateProductCommand request, CancellationToken ct)
    {
        await repo.UpdateAsync(request.Id, request.CategoryId, request.Code, request.Name, request.Description, request.Prices, ct);
        return Unit.Value;
    }
}
