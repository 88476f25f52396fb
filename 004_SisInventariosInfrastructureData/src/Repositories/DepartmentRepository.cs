/*
 * Lists every department ordered by name as DepartmentDto in one no-tracking query, with no
 * business scope and no state filter.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class DepartmentRepository : IDepartmentRepository
{
    private readonly AppDbContext _context;
    public DepartmentRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<DepartmentDto>> GetAllAsync(CancellationToken ct = default)
        => (await _context.Departments.AsNoTracking()
            .OrderBy(d => d.Name)
            .Select(d => new DepartmentDto(d.IdDepartment, d.Code, d.Name))
            .ToListAsync(ct)).AsReadOnly();
}
