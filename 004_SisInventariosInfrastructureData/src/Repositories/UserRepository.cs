/*
 * Reads and writes user rows through the shared AppDbContext. It handles the login lookup by user
 * name and encrypted password, lookups by id or by business, and staging of new users and their
 * branch-office links. AddAsync and ReplaceBranchOfficesAsync only stage changes in the context,
 * because nothing here calls SaveChangesAsync. A caller must save afterwards for them to reach the
 * database.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Entities;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class UserRepository : IUserRepository
{
    private readonly AppDbContext _context;
    private readonly IPasswordEncryptor _encryptor;

    public UserRepository(AppDbContext context, IPasswordEncryptor encryptor)
    {
        _context = context;
        _encryptor = encryptor;
    }

    // La contraseña se guarda cifrada: se compara contra el cifrado de la ingresada.
    // Los usuarios de una empresa desactivada no entran.
    public async Task<User?> GetByCredentialsAsync(string userName, string password, CancellationToken ct = default)
    {
        // The match below works only if Encrypt is deterministic, meaning the same plain password
        // must always produce the same stored value.
        var encrypted = _encryptor.Encrypt(password);
        // A user with no BusinessId passes the business check. A user with a business passes only
        // if that business row exists and its State is not false, so a null State counts as
        // enabled.
        return await _context.Users.AsNoTracking()
            .FirstOrDefaultAsync(u => u.UserName == userName && u.Password == encrypted &&
                (u.BusinessId == null || _context.Businesses.Any(b => b.IdBussines == u.BusinessId && b.State != false)), ct);
    }

    /// <summary>
    /// Unlike the other reads, this one is tracked, so changes made to the returned user are
    /// written by the next save.
    /// </summary>
    public Task<User?> GetByIdAsync(Guid id, CancellationToken ct = default)
        => _context.Users.FirstOrDefaultAsync(u => u.Id == id, ct);

    /// <summary>
    /// Users whose State is null are included, because only State == false is filtered out.
    /// </summary>
    public async Task<IReadOnlyList<User>> GetByBusinessIdAsync(Guid businessId, CancellationToken ct = default)
        => await _context.Users.AsNoTracking()
            .Where(u => u.BusinessId == businessId && u.State != false)
            .OrderBy(u => u.UserName)
            .ToListAsync(ct);

    public async Task AddAsync(User user, CancellationToken ct = default)
        => await _context.Users.AddAsync(user, ct);

    // Sucursales del usuario (branch_office_user): se reemplazan por las indicadas; se guarda con IUnitOfWork.
    public async Task ReplaceBranchOfficesAsync(Guid userId, IReadOnlyList<Guid> branchOfficeIds, CancellationToken ct = default)
    {
        // Existing links are marked deleted before the new ones are added, so the deletes and
        // inserts go out together in the caller's save.
        _context.BranchOfficeUsers.RemoveRange(
            await _context.BranchOfficeUsers.Where(b => b.IdUser == userId).ToListAsync(ct));
        // Distinct drops repeated ids, so [A, A, B] adds two rows. An empty list just removes all
        // links.
        foreach (var id in branchOfficeIds.Distinct())
            _context.BranchOfficeUsers.Add(new Entities.BranchOfficeUser
            {
                IdBranchOfficeUser = Guid.NewGuid(), IdBranchOffice = id, IdUser = userId, CreateDate = DateTime.Now, State = true
            });
    }
}
