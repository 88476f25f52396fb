/*
 * Declares user lookup by credentials, by id or by business, user insertion, and a call that sets
 * the branch offices linked to a user.
 */
using SisInventarios.Domain.Entities;

namespace SisInventarios.Domain.Interfaces.Repositories;

public interface IUserRepository
{
    /// <summary>
    /// The nullable return type means callers must handle a null result when nothing matches.
    /// </summary>
    Task<User?>                   GetByCredentialsAsync(string userName, string password, CancellationToken ct = default);
    Task<User?>                   GetByIdAsync(Guid id, CancellationToken ct = default);
    Task<IReadOnlyList<User>>     GetByBusinessIdAsync(Guid businessId, CancellationToken ct = default);
    Task                          AddAsync(User user, CancellationToken ct = default);
    Task                          ReplaceBranchOfficesAsync(Guid userId, IReadOnlyList<Guid> branchOfficeIds, CancellationToken ct = default);
}
