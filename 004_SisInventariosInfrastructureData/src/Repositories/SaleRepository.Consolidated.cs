using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class SaleRepository
{
    // Productos de la empresa con su stock sumado en todas las sucursales activas (solo los que tienen stock).
    // La suma junta varias filas de inventario, así que no hay una sola fila que informar (Guid.Empty).
    public async Task<IReadOnlyList<AvailableProductDto>> GetConsolidatedProductsAsync(Guid businessId, CancellationToken ct = default)
        => (await _context.ProductStatusPrices.AsNoTracking()
                .Where(sp => sp.IdProductNavigation.State == true && sp.IdProductNavigation.IdCategoryNavigation.IdBussines == businessId)
                .Select(sp => new
                {
                    Price = sp,
                    Stock = sp.BranchOfficeInventories.Where(i => i.IdBranchOfficeNavigation.State == true).Sum(i => i.Amount) ?? 0
                })
                .Where(x => x.Stock > 0)
                .OrderBy(x => x.Price.IdProductNavigation.Name).ThenBy(x => x.Price.IdProductStatusNavigation.Name)
                .Select(x => new AvailableProductDto(Guid.Empty, x.Price.IdProductStatusPrice, x.Price.IdProduct,
                    x.Price.IdProductNavigation.Code ?? string.Empty, x.Price.IdProductNavigation.Name ?? string.Empty,
                    x.Price.IdProductNavigation.Description, x.Price.IdProductNavigation.IdCategoryNavigation.Name ?? string.Empty,
                    x.Price.IdProductStatusNavigation.Name ?? string.Empty, x.Price.Price ?? 0, x.Price.MinimunPrice ?? 0, x.Stock))
                .ToListAsync(ct)).AsReadOnly();
}
