// TEMP(wave2-i9): replaced by the issue-6 BranchOfficeRepository at merge
using SisInventarios.Domain.Entities;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class BranchOfficeRepository : IBranchOfficeRepository
{
    private readonly AppDbContext _context;
    public BranchOfficeRepository(AppDbContext context) { _context = context; }

    public Task<IReadOnlyList<BranchOffice>> GetAllAsync(CancellationToken ct = default) => throw new NotImplementedException();
    public Task<IReadOnlyList<BranchOffice>> GetByBusinessIdAsync(Guid businessId, CancellationToken ct = default) => throw new NotImplementedException();
    public Task<BranchOffice?> GetByIdAsync(Guid id, CancellationToken ct = default) => throw new NotImplementedException();
    public Task AddAsync(BranchOffice branchOffice, CancellationToken ct = default) => throw new NotImplementedException();
    public Task UpdateAsync(BranchOffice branchOffice, CancellationToken ct = default) => throw new NotImplementedException();
    public Task DeactivateAsync(Guid id, CancellationToken ct = default) => throw new NotImplementedException();
    public Task<IReadOnlyList<Guid>> GetAssignedUserIdsAsync(Guid branchOfficeId, CancellationToken ct = default) => throw new NotImplementedException();
    public Task ReplaceUsersAsync(Guid branchOfficeId, IReadOnlyList<Guid> userIds, CancellationToken ct = default) => throw new NotImplementedException();
    public Task DeactivateAllUsersAsync(Guid branchOfficeId, CancellationToken ct = default) => throw new NotImplementedException();
    public Task<IReadOnlyDictionary<Guid, int>> GetUserCountsByBranchAsync(CancellationToken ct = default) => throw new NotImplementedException();
}
