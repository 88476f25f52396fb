/*
 * Creates a product under a category with a code, name, optional description and a list of
 * per-status prices. All values pass unchanged to the repository, and no uniqueness check on the
 * code happens here.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Products.CreateProduct;

public sealed record CreateProductCommand(
    Guid CategoryId,
    string Code,
    string Name,
    string? Description,
    IReadOnlyList<ProductStatusPriceInput> Prices) : IRequest<Unit>;

public sealed class CreateProductHandler(IProductRepository repo)
    : IRequestHandler<CreateProductCommand, Unit>
{
    public async Task<Unit> Handle(CreateProductCommand request, CancellationToken ct)
    {
        await repo.CreateAsync(request.CategoryId, request.Code, request.Name, request.Description, request.Prices, ct);
        return Unit.Value;
    }
}
