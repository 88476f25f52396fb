/*
 * Maps small boxes between the domain entity and the database row, whose amount column is Amont.
 * None of these methods call SaveChangesAsync. New rows and balance updates stay pending on the
 * shared context until the caller saves it, so a balance change and its history record can be
 * written in one save.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Domain.Interfaces.Repositories;
using SisInventarios.Infrastructure.Data.Entities;
using DomainSmallBox = SisInventarios.Domain.Entities.SmallBox;
using SmallBoxRow = SisInventarios.Infrastructure.Data.Entities.SmallBox;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class SmallBoxRepository : ISmallBoxRepository
{
    private readonly AppDbContext _context;
    public SmallBoxRepository(AppDbContext context) { _context = context; }

    public Task AddAsync(DomainSmallBox smallBox, CancellationToken ct = default)
    {
        _context.SmallBoxes.Add(new SmallBoxRow
        {
            IdSmallBox = smallBox.Id, IdBranchOffice = smallBox.BranchOfficeId, Amont = smallBox.Amount,
            CreateDate = smallBox.CreateDate, UpdateDate = smallBox.UpdateDate
        });
        return Task.CompletedTask;
    }

    /// <summary>
    /// The row is read without tracking and rebuilt through Reconstitute. A null stored amount
    /// becomes 0.
    /// </summary>
    public async Task<DomainSmallBox?> GetByIdAsync(Guid id, CancellationToken ct = default)
        => await _context.SmallBoxes.AsNoTracking().FirstOrDefaultAsync(s => s.IdSmallBox == id, ct) is { } s
            ? DomainSmallBox.Reconstitute(s.IdSmallBox, s.IdBranchOffice, s.Amont ?? 0, s.CreateDate, s.UpdateDate)
            : null;

    public Task UpdateAsync(DomainSmallBox smallBox, CancellationToken ct = default)
        => UpdateBalanceAsync(smallBox.Id, smallBox.Amount, ct);

    /// <summary>
    /// Loads every box of the listed branches, oldest first, then keeps the first box of each
    /// branch. For example, a branch with boxes created on two dates maps to the older one.
    /// Branches with no box are absent from the result.
    /// </summary>
    public async Task<IReadOnlyDictionary<Guid, (Guid Id, decimal Amount)>> GetAmountsByBranchOfficesAsync(IReadOnlyList<Guid> branchOfficeIds, CancellationToken ct = default)
        => (await _context.SmallBoxes.AsNoTracking()
                .Where(s => branchOfficeIds.Contains(s.IdBranchOffice))
                .OrderBy(s => s.CreateDate)
                .ToListAsync(ct))
            .GroupBy(s => s.IdBranchOffice)
            .ToDictionary(g => g.Key, g => (g.First().IdSmallBox, g.First().Amont ?? 0));

    /// <summary>
    /// Loads the row as tracked so the change is detected on the next save. An unknown id does
    /// nothing, and UpdateDate takes the local time.
    /// </summary>
    public async Task UpdateBalanceAsync(Guid id, decimal newBalance, CancellationToken ct = default)
    {
        var box = await _context.SmallBoxes.FirstOrDefaultAsync(s => s.IdSmallBox == id, ct);
        if (box is null) return;
        box.Amont = newBalance;
        box.UpdateDate = DateTime.Now;
    }

    /// <summary>
    /// Queues a history row stamped with the local time. Like AddAsync, it completes at once and
    /// only writes on the caller's next save.
    /// </summary>
    public Task AddHistoryRecordAsync(Guid smallBoxId, Guid typeSmallBoxId, decimal amount, string? detail, Guid userId, CancellationToken ct = default)
    {
        _context.HisotrySmallBoxes.Add(new HisotrySmallBox
        {
            IdHistorySmallBox = Guid.NewGuid(), IdSmallBox = smallBoxId, IdTypeSmallBox = typeSmallBoxId,
            Amount = amount, Detail = detail, IdUser = userId, CreateDate = DateTime.Now
        });
        return Task.CompletedTask;
    }
}
