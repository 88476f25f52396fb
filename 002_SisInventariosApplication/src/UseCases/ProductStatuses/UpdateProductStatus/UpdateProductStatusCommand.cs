/*
 * Renames a product status by sending its id and new name to the repository. No duplicate-name
 * check runs before the write; returns Unit.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.ProductStatuses.UpdateProductStatus;

public sealed record UpdateProductStatusCommand(Guid Id, Guid BusinessId, string Name) : IRequest<Unit>;

public sealed class UpdateProductStatusHandler(IProductStatusRepository repo)
    : IRequestHandler<UpdateProductStatusCommand, Unit>
{
    public async Task<Unit> Handle(UpdateProductStatusCommand request, CancellationToken ct)
    {
        await repo.UpdateAsync(request.Id, request.Name, ct);
        return Unit.Value;
    }
}
