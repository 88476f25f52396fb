/*
 * Deletes a business by deactivating it and committing. Unlike branch deletion, this handler
 * deactivates no users or branches.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Companies.DeleteBusiness;

public sealed record DeleteBusinessCommand(Guid Id) : IRequest<Unit>;

public sealed class DeleteBusinessHandler(IBusinessRepository repo, IUnitOfWork uow)
    : IRequestHandler<DeleteBusinessCommand, Unit>
{
    public async Task<Unit> Handle(DeleteBusinessCommand request, CancellationToken ct)
    {
        await repo.DeactivateAsync(request.Id, ct);
        await uow.SaveChangesAsync(ct);
        return Unit.Value;
    }
}
