using Microsoft.EntityFrameworkCore;
using SisInventarios.Domain.Interfaces.Repositories;
using DomainBusiness = SisInventarios.Domain.Entities.Business;
using BusinessRow = SisInventarios.Infrastructure.Data.Entities.Business;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class BusinessRepository : IBusinessRepository
{
    private readonly AppDbContext _context;
    public BusinessRepository(AppDbContext context) { _context = context; }

    /// <summary>
    /// Sorting and loading run in the database; the conversion to domain objects runs in memory
    /// after ToListAsync.
    /// </summary>
    public async Task<IReadOnlyList<DomainBusiness>> GetAllAsync(CancellationToken ct = default)
        => (await _context.Businesses.AsNoTracking().OrderBy(b => b.Name).ToListAsync(ct))
            .Select(ToDomain).ToList().AsReadOnly();

    public async Task<DomainBusiness?> GetByIdAsync(Guid id, CancellationToken ct = default)
        => await _context.Businesses.AsNoTracking().FirstOrDefaultAsync(b => b.IdBussines == id, ct) is { } b
            ? ToDomain(b) : null;

    /// <summary>
    /// Nothing is awaited, so a completed task is returned directly and the row stays in the Added
    /// state until the context is saved. CreatedBy and CreateDate are written only here;
    /// UpdateAsync never changes them.
    /// </summary>
    public Task AddAsync(DomainBusiness business, CancellationToken ct = default)
    {
        _context.Businesses.Add(new BusinessRow
        {
            IdBussines = business.Id, Name = business.Name, Address = business.Address,
            CreatedBy = business.CreatedBy, State = business.IsActive,
            LogoData = business.LogoData, BannerData = business.BannerData,
            CreateDate = business.CreateDate, UpdateDate = business.UpdateDate
        });
        return Task.CompletedTask;
    }

    public async Task UpdateAsync(DomainBusiness business, CancellationToken ct = default)
    {
        // A tracked query, so the property changes below are detected on save; an unknown id does
        // nothing.
        var b = await _context.Businesses.FirstOrDefaultAsync(x => x.IdBussines == business.Id, ct);
        if (b is null) return;
        b.Name = business.Name;
        b.Address = business.Address;
        b.LogoData = business.LogoData;
        b.BannerData = business.BannerData;
        b.State = business.IsActive;
        b.UpdateDate = business.UpdateDate;
    }

    public async Task DeactivateAsync(Guid id, CancellationToken ct = default)
    {
        var b = await _context.Businesses.FirstOrDefaultAsync(x => x.IdBussines == id, ct);
        if (b is null) return;
        b.State = false;
        b.UpdateDate = DateTime.Now;
    }

    private static DomainBusiness ToDomain(BusinessRow b)
        => DomainBusiness.Reconstitute(b.IdBussines, b.Name, b.Address, b.CreatedBy, b.State != false,
            b.LogoData, b.BannerData, b.CreateDate, b.UpdateDate);
}
