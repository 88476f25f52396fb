/*
 * Deletes a product by sending its id to the repository and returning Unit. The handler makes no
 * existence check, so unknown ids are handled by the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Products.DeleteProduct;

public sealed record DeleteProductCommand(Guid Id) : IRequest<Unit>;

public sealed class DeleteProductHandler(IProductRepository repo)
    : IRequestHandler<DeleteProductCommand, Unit>
{
    public async Task<Unit> Handle(DeleteProductCommand request, CancellationToken ct)
    {
        await repo.DeleteAsync(request.Id, ct);
        return Unit.Value;
    }
}
