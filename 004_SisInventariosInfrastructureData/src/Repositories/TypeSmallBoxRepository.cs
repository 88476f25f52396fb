/*
 * Reads small box movement types for lists and single lookups, returning null texts as empty
 * strings.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class TypeSmallBoxRepository : ITypeSmallBoxRepository
{
    private readonly AppDbContext _context;
    public TypeSmallBoxRepository(AppDbContext context) { _context = context; }

    /// <summary>
    /// Lists only types whose State is exactly true, so null counts as inactive here; they are
    /// ordered by description.
    /// </summary>
    public async Task<IReadOnlyList<TypeSmallBoxDto>> GetAllActiveAsync(CancellationToken ct = default)
        => (await _context.TypeSmallBoxes.AsNoTracking()
            .Where(t => t.State == true)
            .OrderBy(t => t.Description)
            .Select(t => new TypeSmallBoxDto(t.IdTypeSmallBox, t.Description ?? "", t.Type ?? ""))
            .ToListAsync(ct)).AsReadOnly();

    /// <summary>
    /// Returns null for an unknown id and does not filter by State.
    /// </summary>
    public Task<TypeSmallBoxDto?> GetByIdAsync(Guid id, CancellationToken ct = default)
        => _context.TypeSmallBoxes.AsNoTracking()
            .Where(t => t.IdTypeSmallBox == id)
            .Select(t => new TypeSmallBoxDto(t.IdTypeSmallBox, t.Description ?? "", t.Type ?? ""))
            .FirstOrDefaultAsync(ct);

    // El tipo de ajuste es el de signo "=", esté activo o no (el formulario de movimientos no lo ofrece).
    public Task<Guid> GetAdjustmentTypeAsync(CancellationToken ct = default)
        => _context.TypeSmallBoxes.AsNoTracking()
            .Where(t => t.Type == "=")
            .Select(t => t.IdTypeSmallBox)
            .FirstAsync(ct);
}
