/*
 * Reads and maintains the categories of one business, and each write saves at once through
 * SaveChangesAsync. Categories are never removed: DeleteAsync clears State, and both the listing
 * and the name check consider only rows whose State is true.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class CategoryRepository : ICategoryRepository
{
    private readonly AppDbContext _context;
    public CategoryRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<CategoryDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
    {
        // Rows with a null State are excluded, since the filter requires State to be exactly true.
        return (await _context.Categories.AsNoTracking()
            .Where(c => c.IdBussines == businessId && c.State == true)
            .OrderBy(c => c.Name)
            .Select(c => new CategoryDto(c.IdCategory, c.Name, c.Description))
            .ToListAsync(ct)).AsReadOnly();
    }

    /// <summary>
    /// excludeId lets an edit skip its own row; when it is null, every active category of the
    /// business counts. A name held only by a deactivated category is free to reuse.
    /// </summary>
    public Task<bool> NameExistsAsync(string name, Guid businessId, Guid? excludeId = null, CancellationToken ct = default)
        => _context.Categories.AsNoTracking().AnyAsync(c =>
            c.Name == name && c.IdBussines == businessId && c.State == true &&
            (excludeId == null || c.IdCategory != excludeId.Value), ct);

    public async Task CreateAsync(Guid businessId, string name, string? description, CancellationToken ct = default)
    {
        _context.Categories.Add(new Category
        {
            IdCategory = Guid.NewGuid(),
            IdBussines = businessId,
            Name = name,
            Description = description,
            CreateDate = DateTime.Now,
            State = true
        });
        await _context.SaveChangesAsync(ct);
    }

    public async Task UpdateAsync(Guid id, string name, string? description, CancellationToken ct = default)
    {
        // An unknown id returns without error and without saving.
        var c = await _context.Categories.FirstOrDefaultAsync(x => x.IdCategory == id, ct);
        if (c is null) return;
        c.Name = name;
        c.Description = description;
        c.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var c = await _context.Categories.FirstOrDefaultAsync(x => x.IdCategory == id, ct);
        if (c is null) return;
        // Soft delete: the row remains, and no rows that reference it are touched.
        c.State = false;
        c.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }
}
