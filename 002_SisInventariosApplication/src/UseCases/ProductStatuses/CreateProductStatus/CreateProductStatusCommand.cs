/*
 * Creates a product status with the given name for one business by handing both values to the
 * repository. No duplicate-name check is made in this handler.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.ProductStatuses.CreateProductStatus;

public sealed record CreateProductStatusCommand(Guid BusinessId, string Name) : IRequest<Unit>;

public sealed class CreateProductStatusHandler(IProductStatusRepository repo)
    : IRequestHandler<CreateProductStatusCommand, Unit>
{
    public async Task<Unit> Handle(CreateProductStatusCommand request, CancellationToken ct)
    {
        await repo.CreateAsync(request.BusinessId, request.Name, ct);
        return Unit.Value;
    }
}
