/*
 * Builds a User through its factory with the password run through the encryptor, adds the user and
 * records its branch offices. It then commits everything with one unit-of-work save and returns
 * the new id.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Entities;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Users.CreateUser;

public sealed class CreateUserHandler(
    IUserRepository repo,
    IPasswordEncryptor encryptor,
    IUnitOfWork uow
) : IRequestHandler<CreateUserCommand, Guid>
{
    public async Task<Guid> Handle(CreateUserCommand request, CancellationToken cancellationToken)
    {
        // The password is encrypted here, before it reaches the entity, so User.Create never
        // receives the raw value from the command.
        var user = User.Create(
            request.BusinessId, request.RoleId, request.Username, encryptor.Encrypt(request.Password),
            request.FirstName, request.LastName, request.Email, request.Phone, request.Address);

        await repo.AddAsync(user, cancellationToken);
        // The branch offices are keyed by the id of the user just added. Both the add and this
        // step come before the single SaveChangesAsync.
        await repo.ReplaceBranchOfficesAsync(user.Id, request.BranchOfficeIds, cancellationToken);
        await uow.SaveChangesAsync(cancellationToken);
        return user.Id;
    }
}
