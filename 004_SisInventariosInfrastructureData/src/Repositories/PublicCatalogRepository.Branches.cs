using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Domain;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    public async Task<IReadOnlyList<PublicBranchDto>> GetBranchesAsync(Guid businessId, CancellationToken ct)
    {
        var list = await _context.BranchOffices
            .AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.State == true)
            .OrderBy(b => b.Name)
            .Select(b => new PublicBranchDto(
                b.IdBranchOffice,
                b.Name ?? "Sucursal",
                b.Address,
                b.Phone,
                b.IdDepartmentNavigation != null ? b.IdDepartmentNavigation.Code : null,
                b.IdDepartmentNavigation != null ? b.IdDepartmentNavigation.Name : null))
            .ToListAsync(ct);
        return list.AsReadOnly();
    }

    public async Task<PublicBranchDetailDto?> GetBranchByIdAsync(Guid businessId, Guid branchId, CancellationToken ct)
    {
        var row = await _context.BranchOffices
            .AsNoTracking()
            .Where(x => x.IdBussines == businessId && x.IdBranchOffice == branchId && x.State == true)
            .Select(x => new
            {
                x.IdBranchOffice,
                x.Name,
                x.Address,
                x.Phone,
                x.Hours,
                x.Latitude,
                x.Longitude,
                x.WhatsappNumber,
                Code = x.IdDepartmentNavigation != null ? x.IdDepartmentNavigation.Code : null,
                DeptName = x.IdDepartmentNavigation != null ? x.IdDepartmentNavigation.Name : null,
            })
            .FirstOrDefaultAsync(ct);

        if (row == null) return null;

        var urls = await _context.BranchOfficeMedia
            .AsNoTracking()
            .Where(m => m.IdBranchOffice == branchId)
            .OrderByDescending(m => m.IsMain)
            .ThenBy(m => m.SortOrder)
            .Select(m => m.MediaPathBase)
            .ToListAsync(ct);

        return new PublicBranchDetailDto(
            row.IdBranchOffice,
            row.Name ?? "Sucursal",
            row.Address,
            row.Phone,
            row.Code,
            row.DeptName,
            row.Hours,
            row.Latitude,
            row.Longitude,
            row.WhatsappNumber,
            urls.AsReadOnly());
    }

#if FOREIGN_SCHEMA // Badges and the core-category PublicCategoryDto are another schema; GetBadgesAsync is the primary's, GetCategoriesAsync stands in .CategoriesAndFooter.cs.
    public async Task<IReadOnlyList<PublicBadgeDto>> GetBadgesAsync(Guid businessId, CancellationToken ct)
    {
        var list = await _context.Badges
            .AsNoTracking()
            .Where(b => b.IdBussines == businessId)
            .OrderBy(b => b.Name)
            .Select(b => new PublicBadgeDto(
                b.IdBadge,
                b.Name ?? "",
                b.Description,
                b.ImagePath,
                b.ShowInLanding))
            .ToListAsync(ct);
        return list.AsReadOnly();
    }

    public async Task<IReadOnlyList<PublicCategoryDto>> GetCategoriesAsync(Guid businessId, CancellationToken ct)
    {
        var list = await _context.Categories
            .AsNoTracking()
            .Where(c => c.IdBussines == businessId)
            .OrderBy(c => c.Name)
            .Select(c => new PublicCategoryDto(c.IdCategory, c.Name ?? "Categoría"))
            .ToListAsync(ct);
        return list.AsReadOnly();
    }
#endif
}
