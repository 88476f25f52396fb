/*
 * Loads a user and updates profile, role and optionally password, then replaces the user's branch
 * office list. Everything is committed with a single unit-of-work save; an unknown id throws
 * first.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Users.UpdateUser;

public sealed class UpdateUserHandler(
    IUserRepository repo,
    IPasswordEncryptor encryptor,
    IUnitOfWork uow
) : IRequestHandler<UpdateUserCommand, Unit>
{
    public async Task<Unit> Handle(UpdateUserCommand request, CancellationToken cancellationToken)
    {
        var user = await repo.GetByIdAsync(request.Id, cancellationToken)
            ?? throw new InvalidOperationException($"Usuario {request.Id} no encontrado.");

        // A null or empty password is turned into null instead of being encrypted. Any other value
        // is encrypted before Update, including a value made only of spaces, since IsNullOrEmpty
        // returns false for it.
        user.Update(
            request.RoleId, request.Username,
            string.IsNullOrEmpty(request.Password) ? null : encryptor.Encrypt(request.Password),
            request.FirstName, request.LastName, request.Email, request.Phone, request.Address);

        // BranchOfficeIds is passed through unchanged, even when the list is empty. This runs
        // before the save so it is committed together with the profile changes.
        await repo.ReplaceBranchOfficesAsync(user.Id, request.BranchOfficeIds, cancellationToken);
        await uow.SaveChangesAsync(cancellationToken);
        return Unit.Value;
    }
}
