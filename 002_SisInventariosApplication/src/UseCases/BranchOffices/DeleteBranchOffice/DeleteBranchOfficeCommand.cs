/*
 * Deletes a branch office without removing it. It deactivates the branch, then deactivates all of
 * its users, and commits through the unit of work.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.DeleteBranchOffice;

public sealed record DeleteBranchOfficeCommand(Guid Id) : IRequest<Unit>;

public sealed class DeleteBranchOfficeHandler(IBranchOfficeRepository repo, IUnitOfWork uow)
    : IRequestHandler<DeleteBranchOfficeCommand, Unit>
{
    public async Task<Unit> Handle(DeleteBranchOfficeCommand request, CancellationToken ct)
    {
        await repo.DeactivateAsync(request.Id, ct);
        await repo.DeactivateAllUsersAsync(request.Id, ct);
        // One save runs after both deactivation calls, so they are committed together rather than
        // one at a time.
        await uow.SaveChangesAsync(ct);
        return Unit.Value;
    }
}
