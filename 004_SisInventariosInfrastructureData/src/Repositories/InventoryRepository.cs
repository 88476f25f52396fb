/*
 * Reads and changes branch stock, product-status prices and inventory movements. The stock writers
 * and the price and movement inserts only stage changes in the shared AppDbContext and never save,
 * so the several lines of one operation are applied first and then committed by a single save.
 * GetOrAddRowAsync is their common path: it checks entities the context already tracks before it
 * queries, so repeated lines for one branch and price build on the same row. The reads use
 * no-tracking queries and see only saved data.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class InventoryRepository : IInventoryRepository
{
    private readonly AppDbContext _context;
    public InventoryRepository(AppDbContext context) { _context = context; }

    // Sin llamador en el código (ningún handler ni pantalla lo usa).
    public Task<IReadOnlyList<InventoryItemDto>> GetAllAsync(Guid businessId, CancellationToken ct = default)
        => throw new NotSupportedException();

    // Sin llamador en el código (ningún handler ni pantalla lo usa).
    public Task<IReadOnlyList<ProductStatusPriceOptionDto>> GetProductOptionsForBranchAsync(Guid branchOfficeId, Guid productStatusId, Guid businessId, CancellationToken ct = default)
        => throw new NotSupportedException();

    // Cada producto activo en cada sucursal, con un detalle por estado (precio) y su stock en la sucursal (0 si no tiene).
    public async Task<IReadOnlyList<InventoryProductDto>> GetAllGroupedAsync(Guid businessId, Guid? branchOfficeId = null, CancellationToken ct = default)
    {
        // With no branch given, every active branch of the business is listed; with one given,
        // that branch is used whatever its State, as long as it belongs to the business.
        var branches = await _context.BranchOffices.AsNoTracking()
            .Where(b => b.IdBussines == businessId && (branchOfficeId == null ? b.State == true : b.IdBranchOffice == branchOfficeId))
            .OrderBy(b => b.Name)
            .Select(b => new { b.IdBranchOffice, b.Name })
            .ToListAsync(ct);
        // Used below as an IN list, so only stock of the selected branches is loaded.
        var branchIds = branches.Select(b => b.IdBranchOffice).ToList();

        // Price rows are not filtered by the state of their status; only the product itself must
        // be active. Prices are ordered by status name.
        var products = await _context.Products.AsNoTracking()
            .Where(p => p.IdCategoryNavigation.IdBussines == businessId && p.State == true)
            .OrderBy(p => p.Name)
            .Select(p => new
            {
                p.IdProduct, p.Code, p.Name, p.Description, p.IdCategory, CategoryName = p.IdCategoryNavigation.Name,
                Prices = p.ProductStatusPrices.OrderBy(sp => sp.IdProductStatusNavigation.Name)
                    .Select(sp => new { sp.IdProductStatusPrice, sp.IdProductStatus, sp.IdProductStatusNavigation.Name, sp.Price, sp.MinimunPrice })
                    .ToList()
            })
            .ToListAsync(ct);

        // Stock is summed per branch and price, so several rows for the same pair add up; the
        // dictionary key is that (branch, price) pair.
        var stock = (await _context.BranchOfficeInventories.AsNoTracking()
                .Where(i => branchIds.Contains(i.IdBranchOffice))
                .GroupBy(i => new { i.IdBranchOffice, i.IdProductStatusPrice })
                .Select(g => new { g.Key.IdBranchOffice, g.Key.IdProductStatusPrice, Amount = g.Sum(i => i.Amount ?? 0) })
                .ToListAsync(ct))
            .ToDictionary(x => (x.IdBranchOffice, x.IdProductStatusPrice), x => x.Amount);

        // One entry per branch and product pair: 2 branches and 3 products give 6 entries, ordered
        // by branch and then by product, and no branches give an empty list. The product total
        // sums its status amounts, so 4 and 0 give 4.
        return branches.SelectMany(b => products.Select(p =>
        {
            var details = p.Prices.Select(sp => new InventoryStatusDetail(
                sp.IdProductStatusPrice, sp.IdProductStatus, sp.Name ?? string.Empty, sp.Price ?? 0, sp.MinimunPrice ?? 0,
                stock.GetValueOrDefault((b.IdBranchOffice, sp.IdProductStatusPrice)))).ToList();
            return new InventoryProductDto(p.IdProduct, p.Code ?? string.Empty, p.Name ?? string.Empty, p.Description,
                p.IdCategory, p.CategoryName ?? string.Empty, b.IdBranchOffice, b.Name ?? string.Empty,
                details.Sum(d => d.Amount), details);
        })).ToList().AsReadOnly();
    }

    // El precio del producto en ese estado; si no existe se crea en 0 (se guarda con el resto de la operación).
    public async Task<Guid> EnsureProductStatusPriceAsync(Guid productId, Guid productStatusId, CancellationToken ct = default)
    {
        // The nullable cast lets FirstOrDefaultAsync return null on no match instead of
        // Guid.Empty. The lookup reads only saved rows, so a price added by an earlier call in the
        // same unsaved operation is not found here.
        var id = await _context.ProductStatusPrices.AsNoTracking()
            .Where(sp => sp.IdProduct == productId && sp.IdProductStatus == productStatusId)
            .Select(sp => (Guid?)sp.IdProductStatusPrice)
            .FirstOrDefaultAsync(ct);
        if (id is { } existing) return existing;

        var price = new ProductStatusPrice
        {
            IdProductStatusPrice = Guid.NewGuid(),
            IdProduct = productId,
            IdProductStatus = productStatusId,
            Price = 0,
            MinimunPrice = 0,
            CreateDate = DateTime.Now
        };
        // Only tracked; the returned id can be used in stock and movement rows before anything is
        // saved.
        _context.ProductStatusPrices.Add(price);
        return price.IdProductStatusPrice;
    }

    public async Task<(Guid? RowId, int Amount)> GetStockAsync(Guid branchOfficeId, Guid productStatusPriceId, CancellationToken ct = default)
    {
        // Unlike GetOrAddRowAsync, this reads only the database and ignores unsaved changes. A
        // missing row gives (null, 0), and a null Amount gives 0.
        var row = await _context.BranchOfficeInventories.AsNoTracking()
            .Where(i => i.IdBranchOffice == branchOfficeId && i.IdProductStatusPrice == productStatusPriceId)
            .Select(i => new { i.IdBranchOfficeInventory, i.Amount })
            .FirstOrDefaultAsync(ct);
        return row is null ? (null, 0) : (row.IdBranchOfficeInventory, row.Amount ?? 0);
    }

    public async Task AddStockAsync(Guid branchOfficeId, Guid productId, Guid productStatusPriceId, int quantity, CancellationToken ct = default)
    {
        var row = await GetOrAddRowAsync(branchOfficeId, productId, productStatusPriceId, ct);
        // The quantity is added as given, so a negative value lowers the stock; no movement is
        // recorded here.
        row.Amount = (row.Amount ?? 0) + quantity;
    }

    public async Task SetStockAsync(Guid branchOfficeId, Guid productId, Guid productStatusPriceId, int newAmount, CancellationToken ct = default)
    {
        var row = await GetOrAddRowAsync(branchOfficeId, productId, productStatusPriceId, ct);
        // Overwrites the amount; no movement is recorded here.
        row.Amount = newAmount;
    }

    public Task AddMovementAsync(Guid productId, Guid branchOfficeId, Guid userId, Guid typeMovementId,
        Guid productStatusPriceId, int amount, int before, int after, CancellationToken ct = default)
    {
        // Staged only; it is inserted when the context is saved with the rest of the operation.
        _context.MovementInventories.Add(new MovementInventory
        {
            IdMovementInventory = Guid.NewGuid(),
            IdProduct = productId,
            IdBranchOffice = branchOfficeId,
            IdUser = userId,
            IdTypeMovementInventory = typeMovementId,
            IdProductStatusPrice = productStatusPriceId,
            Amount = amount,
            Before = before,
            After = after,
            CreateDate = DateTime.Now,
            State = true
        });
        return Task.CompletedTask;
    }

    public async Task<IReadOnlyList<TypeMovementInventoryDto>> GetMovementTypesAsync(CancellationToken ct = default)
        => (await _context.TypeMovementInventories.AsNoTracking()
            .Where(t => t.State != false)
            .Select(t => new TypeMovementInventoryDto(t.IdTypeMovementInventory, t.Name ?? string.Empty))
            .ToListAsync(ct)).AsReadOnly();

    public async Task<IReadOnlyList<MovementHistoryDto>> GetMovementHistoryAsync(Guid businessId, Guid? branchOfficeId = null, CancellationToken ct = default)
    {
        return (await (
            from m in _context.MovementInventories.AsNoTracking()
            where m.IdBranchOfficeNavigation.IdBussines == businessId && (branchOfficeId == null || m.IdBranchOffice == branchOfficeId)
            join u in _context.Users.AsNoTracking() on m.IdUser equals u.Id into users
            from u in users.DefaultIfEmpty()
            orderby m.CreateDate descending
            select new MovementHistoryDto(
                m.IdMovementInventory, m.IdBranchOfficeNavigation.Name ?? string.Empty, m.CreateDate,
                m.IdProductNavigation.Code ?? string.Empty, m.IdProductNavigation.Name ?? string.Empty,
                m.IdProductNavigation.Description ?? string.Empty, m.IdProductNavigation.IdCategoryNavigation.Name ?? string.Empty,
                m.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name ?? string.Empty,
                m.Before ?? 0, m.IdTypeMovementInventoryNavigation.Name ?? string.Empty, m.Amount ?? 0, m.After ?? 0,
                u == null ? string.Empty : u.FullName))
            .ToListAsync(ct)).AsReadOnly();
    }

    // Suma (o resta) la cantidad al stock de la sucursal y registra el movimiento con el stock anterior y el nuevo
    // (ventas y solicitudes, varias líneas antes de guardar).
    internal async Task MoveStockAsync(Guid branchOfficeId, Guid userId, Guid productId, Guid productStatusPriceId, int quantity,
        Guid typeMovementId, CancellationToken ct)
    {
        var row = await GetOrAddRowAsync(branchOfficeId, productId, productStatusPriceId, ct);
        // quantity is signed. From a stock of 10, a quantity of -3 leaves 7 and logs Amount 3,
        // Before 10 and After 7, so the direction shows only in Before, After and the movement
        // type.
        var before = row.Amount ?? 0;
        row.Amount = before + quantity;
        await AddMovementAsync(productId, branchOfficeId, userId, typeMovementId, productStatusPriceId, Math.Abs(quantity), before, before + quantity, ct);
    }

    // La fila aún sin guardar (otra línea de la misma operación) cuenta antes que la base.
    private async Task<BranchOfficeInventory> GetOrAddRowAsync(Guid branchOfficeId, Guid productId, Guid productStatusPriceId, CancellationToken ct)
    {
        // Local holds entities the context already tracks, including rows added but not yet saved.
        // Checking it first lets a later line for a branch and price with no saved row reuse the
        // row added by an earlier line: +5 then +3 ends at 8 on one row.
        var row = _context.BranchOfficeInventories.Local
                      .FirstOrDefault(i => i.IdBranchOffice == branchOfficeId && i.IdProductStatusPrice == productStatusPriceId)
                  ?? await _context.BranchOfficeInventories
                      .FirstOrDefaultAsync(i => i.IdBranchOffice == branchOfficeId && i.IdProductStatusPrice == productStatusPriceId, ct);
        // UpdateDate is set only on existing rows; new rows get CreateDate instead.
        if (row is not null)
        {
            row.UpdateDate = DateTime.Now;
            return row;
        }

        // A new row starts at 0, so the caller's change applies to zero. It is tracked at once, so
        // later lookups in Local find it.
        row = new BranchOfficeInventory
        {
            IdBranchOfficeInventory = Guid.NewGuid(),
            IdBranchOffice = branchOfficeId,
            IdProduct = productId,
            IdProductStatusPrice = productStatusPriceId,
            Amount = 0,
            CreateDate = DateTime.Now
        };
        _context.BranchOfficeInventories.Add(row);
        return row;
    }
}
