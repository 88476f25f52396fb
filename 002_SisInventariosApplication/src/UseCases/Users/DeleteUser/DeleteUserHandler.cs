/*
 * Handles user deletion by deactivating the loaded entity rather than removing it, then commits
 * with the unit of work. An unknown id throws before anything is changed or saved.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Users.DeleteUser;

public sealed class DeleteUserHandler(IUserRepository repo, IUnitOfWork uow) : IRequestHandler<DeleteUserCommand, Unit>
{
    public async Task<Unit> Handle(DeleteUserCommand request, CancellationToken cancellationToken)
    {
        var user = await repo.GetByIdAsync(request.Id, cancellationToken)
            ?? throw new InvalidOperationException($"Usuario {request.Id} no encontrado.");
        user.Deactivate();
        await uow.SaveChangesAsync(cancellationToken);
        return Unit.Value;
    }
}
