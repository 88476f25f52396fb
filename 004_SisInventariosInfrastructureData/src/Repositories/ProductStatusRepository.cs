/*
 * Reads and writes product statuses per business through the EF Core context, and saves each
 * change at once with SaveChangesAsync. Deletion only clears State, so the row stays but drops out
 * of the active list.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class ProductStatusRepository : IProductStatusRepository
{
    private readonly AppDbContext _context;
    public ProductStatusRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<ProductStatusDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
    {
        // Returns only rows of this business with State true, ordered by name; a null name comes
        // back as an empty string.
        return (await _context.ProductStatuses.AsNoTracking()
            .Where(s => s.IdBussines == businessId && s.State == true)
            .OrderBy(s => s.Name)
            .Select(s => new ProductStatusDto(s.IdProductStatus, s.Name ?? string.Empty, s.CreateDate))
            .ToListAsync(ct)).AsReadOnly();
    }

    public async Task CreateAsync(Guid businessId, string name, CancellationToken ct = default)
    {
        // Each new row gets a fresh Guid, a local-time CreateDate and State true, so it shows in
        // the active list at once.
        _context.ProductStatuses.Add(new ProductStatus
        {
            IdProductStatus = Guid.NewGuid(),
            IdBussines = businessId,
            Name = name,
            CreateDate = DateTime.Now,
            State = true
        });
        await _context.SaveChangesAsync(ct);
    }

    public async Task UpdateAsync(Guid id, string name, CancellationToken ct = default)
    {
        // The row is looked up by id alone; an unknown id returns without error and saves nothing.
        var s = await _context.ProductStatuses.FirstOrDefaultAsync(x => x.IdProductStatus == id, ct);
        if (s is null) return;
        s.Name = name;
        s.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var s = await _context.ProductStatuses.FirstOrDefaultAsync(x => x.IdProductStatus == id, ct);
        if (s is null) return;
        s.State = false;
        s.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }
}
