/*
 * Removes a product status by id through the repository and returns Unit. How the removal is done,
 * and what happens for an unknown id, is left to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.ProductStatuses.DeleteProductStatus;

public sealed record DeleteProductStatusCommand(Guid Id) : IRequest<Unit>;

public sealed class DeleteProductStatusHandler(IProductStatusRepository repo)
    : IRequestHandler<DeleteProductStatusCommand, Unit>
{
    public async Task<Unit> Handle(DeleteProductStatusCommand request, CancellationToken ct)
    {
        await repo.DeleteAsync(request.Id, ct);
        return Unit.Value;
    }
}
