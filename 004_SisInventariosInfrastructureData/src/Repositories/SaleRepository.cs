/*
 * Reads branch stock for the sales screen, and records or reverses sales. A sale builds a bill
 * entity graph of lines, payments, an exchange and a repair on the shared context. Stock moves go
 * through an InventoryRepository created over that same context, so inventory changes and the bill
 * share one change tracker. Movement types are found by their names "Salidas" and "Entradas". The
 * repair line is recognised by its product status price and never moves stock. Cancelling reverses
 * each stock movement made at sale time before the bill is removed.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class SaleRepository : ISaleRepository
{
    // Código del producto de servicio que representa una reparación (ver stubs/db/seed.sql).
    private const string RepairProductCode = "REPARACION";

    private readonly AppDbContext _context;
    private readonly InventoryRepository _inventory;
    /// <summary>
    /// The inventory helper wraps this same context rather than a separate one, so its tracked
    /// changes and the sale's live in one change tracker.
    /// </summary>
    public SaleRepository(AppDbContext context) { _context = context; _inventory = new InventoryRepository(context); }

    // Productos con stock en la sucursal.
    public Task<IReadOnlyList<AvailableProductDto>> GetAvailableProductsAsync(Guid branchOfficeId, CancellationToken ct = default)
        => BranchProductsAsync(branchOfficeId, true, ct);

    // Todos los productos de la sucursal, también los que no tienen stock.
    public Task<IReadOnlyList<AvailableProductDto>> GetAllBranchProductsAsync(Guid branchOfficeId, CancellationToken ct = default)
        => BranchProductsAsync(branchOfficeId, false, ct);

    // Stock de cada producto y estado sumado entre las sucursales activas de la empresa (sin fila de sucursal propia).
    public async Task<IReadOnlyList<AvailableProductDto>> GetConsolidatedProductsAsync(Guid businessId, CancellationToken ct = default)
        => (await _context.BranchOfficeInventories.AsNoTracking()
            .Where(i => i.IdBranchOfficeNavigation.IdBussines == businessId && i.IdBranchOfficeNavigation.State == true
                     && i.IdProductNavigation.State == true)
            .GroupBy(i => new
            {
                i.IdProductStatusPrice, i.IdProduct, i.IdProductNavigation.Code, i.IdProductNavigation.Name, i.IdProductNavigation.Description,
                CategoryName = i.IdProductNavigation.IdCategoryNavigation.Name, StatusName = i.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name,
                i.IdProductStatusPriceNavigation.Price, i.IdProductStatusPriceNavigation.MinimunPrice
            })
            .Where(g => g.Sum(i => i.Amount ?? 0) > 0)
            .OrderBy(g => g.Key.Name)
            .Select(g => new AvailableProductDto(Guid.Empty, g.Key.IdProductStatusPrice, g.Key.IdProduct, g.Key.Code ?? string.Empty,
                g.Key.Name ?? string.Empty, g.Key.Description, g.Key.CategoryName, g.Key.StatusName ?? string.Empty,
                g.Key.Price ?? 0, g.Key.MinimunPrice ?? 0, g.Sum(i => i.Amount ?? 0)))
            .ToListAsync(ct)).AsReadOnly();

    /// <summary>
    /// Returns the id of the active repair product whose category is also active, or null if none
    /// qualifies. Casting to Guid? makes FirstOrDefault give null rather than Guid.Empty.
    /// </summary>
    public Task<Guid?> GetRepairProductIdAsync(CancellationToken ct = default)
        => _context.Products.AsNoTracking()
            .Where(p => p.Code == RepairProductCode && p.State == true && p.IdCategoryNavigation.State == true)
            .Select(p => (Guid?)p.IdProduct)
            .FirstOrDefaultAsync(ct);

    // Ventas de hoy en la sucursal, la más reciente primero.
    public async Task<IReadOnlyList<TodaySaleDto>> GetTodaySalesAsync(Guid branchOfficeId, CancellationToken ct = default)
    {
        // This is local midnight. CreateDate is stored from DateTime.Now, so the filter keeps
        // bills stamped from midnight onward.
        var today = DateTime.Today;
        // Payment method names are gathered in the query from every payment detail of each bill
        // and sorted. Repeats are kept, so two details of the same type list that name twice.
        var bills = await _context.EncBills.AsNoTracking()
            .Where(b => b.IdBranchOffice == branchOfficeId && b.CreateDate >= today)
            .OrderByDescending(b => b.CreateDate)
            .Select(b => new
            {
                b.IdEncBill, b.NoBill, b.Name, b.Total, b.CreateDate,
                Methods = b.EncPaymentBills.SelectMany(p => p.DetailPaymentBills).Select(d => d.IdTypePaymentNavigation.Name).OrderBy(n => n).ToList()
            })
            .ToListAsync(ct);
        // The names are joined in memory: methods A and B give "A, B", and an unpaid bill gives an
        // empty string. A null date falls back to DateTime.MinValue.
        return bills.Select(b => new TodaySaleDto(b.IdEncBill, b.NoBill ?? string.Empty, b.Name ?? string.Empty, b.Total ?? 0,
            b.CreateDate ?? default, string.Join(", ", b.Methods))).ToList().AsReadOnly();
    }

    // Factura con sus líneas y pagos; cada línea (salvo la de la reparación, que no lleva stock) sale del stock de la sucursal
    // con un movimiento "Salidas". Un cambio devuelve el producto anterior al stock ("Entradas"); una solicitud de venta queda cerrada.
    public async Task RegisterSaleAsync(Guid branchOfficeId, Guid userId, string? customerName, string? phone, string? billNumber, string? guideNumber,
        string? observation, decimal total, IReadOnlyList<SaleLineInput> lines, IReadOnlyList<SalePaymentInput> payments,
        SaleChangeInput change, SaleRepairInput repair, Guid? requestId, CancellationToken ct = default)
    {
        // One timestamp is shared by the bill, payment, exchange, repair and request closing, so
        // they all carry the same instant.
        var now = DateTime.Now;
        var bill = new EncBill
        {
            IdEncBill = Guid.NewGuid(), IdBranchOffice = branchOfficeId, IdUser = userId, NoBill = billNumber, Name = customerName,
            Observatiion = observation, Gia = guideNumber, Phone = phone, CreateDate = now, Total = total
        };
        _context.EncBills.Add(bill);

        // A repair is present when its status price id is not Guid.Empty. The same id is used
        // below to tell the repair's sale line apart.
        var hasRepair = repair.ProductStatusPriceId != Guid.Empty;
        // The exit movement type is fetched once for all lines.
        var exitType = await MovementTypeIdAsync("Salidas", ct);
        foreach (var line in lines)
        {
            // Discount holds the total amount given away on the line. For example, catalog 100,
            // unit price 90 and quantity 2 give Discount 20 and SubTotal 180. A unit price above
            // the catalog price gives a negative discount.
            bill.DetailBills.Add(new DetailBill
            {
                IdDetalBill = Guid.NewGuid(), IdCombo = line.ComboId, IdProductStatusPrice = line.ProductStatusPriceId, Amount = line.Quantity,
                PriceUnit = line.UnitPrice, Discount = (line.CatalogPrice - line.UnitPrice) * line.Quantity, SubTotal = line.UnitPrice * line.Quantity
            });
            // Every line except the repair line takes its quantity out of branch stock, passed as
            // a negative amount. If several lines share the repair's status price, all of them are
            // skipped.
            if (!(hasRepair && line.ProductStatusPriceId == repair.ProductStatusPriceId))
                await _inventory.MoveStockAsync(branchOfficeId, userId, line.ProductId, line.ProductStatusPriceId, -line.Quantity, exitType, ct);
        }

        // The payment header is created only when there is at least one payment. Its Total is the
        // sum of the detail amounts, separate from the bill total passed in.
        if (payments.Count > 0)
        {
            var payment = new EncPaymentBill
            {
                IdEncPaymentBill = Guid.NewGuid(), IdUser = userId, IdBranchOffice = branchOfficeId, CreateDate = now, Total = payments.Sum(p => p.Amount)
            };
            foreach (var p in payments)
                payment.DetailPaymentBills.Add(new DetailPaymentBill
                {
                    IdDetailPaymentBill = Guid.NewGuid(), IdTypePayment = p.TypePaymentId, Money = p.Amount,
                    Percentage = p.InterestPercentage, AmountQuota = p.QuotaCount
                });
            bill.EncPaymentBills.Add(payment);
        }

        // An empty old status price id means there was no exchange. Otherwise exactly one unit of
        // the returned item goes back into stock as an entry. Its product id comes from the status
        // price, and that lookup throws if the status price is unknown.
        if (change.OldProductStatusPriceId != Guid.Empty)
        {
            bill.Changes.Add(new Change
            {
                IdChanges = Guid.NewGuid(), IdUser = userId, IdBranchOffice = branchOfficeId, IdProductStatusPriceLast = change.OldProductStatusPriceId,
                IdProductStatusPriceNew = change.NewProductStatusPriceId, Amount = change.PriceDifference, CreateDate = now
            });
            await _inventory.MoveStockAsync(branchOfficeId, userId, await ProductOfAsync(change.OldProductStatusPriceId, ct), change.OldProductStatusPriceId, 1,
                await MovementTypeIdAsync("Entradas", ct), ct);
        }

        // The repair record carries its own amount and detail. Its sale line was already added to
        // DetailBills above, without any stock movement.
        if (hasRepair)
            bill.Repairs.Add(new Repair
            {
                IdRepair = Guid.NewGuid(), IdUser = userId, IdBranchOffice = branchOfficeId, IdProductStatusPrice = repair.ProductStatusPriceId,
                Detail = repair.Detail, Amount = repair.Amount, CreateDate = now
            });

        // When the sale fulfils a request, the request is linked to the bill and closed.
        // FirstAsync throws if the request id does not exist, which happens before the save below.
        if (requestId is { } id)
        {
            var request = await _context.EncRequests.FirstAsync(r => r.IdEncRequest == id, ct);
            request.IdEncBill = bill.IdEncBill;
            request.CurrentState = "Cerrada";
            request.CloseDate = now;
            request.IdUserClose = userId;
        }

        // Saves everything still pending on the context, including the bill graph and the request
        // update.
        await _context.SaveChangesAsync(ct);
    }

    // Anula la venta: el stock de sus líneas vuelve a la sucursal ("Entradas"), el producto devuelto en un cambio vuelve a salir
    // ("Salidas") y la factura se borra con sus líneas, pagos, cambio y reparación.
    public async Task CancelSaleAsync(Guid billId, Guid userId, CancellationToken ct = default)
    {
        // Lines, repairs, exchanges and requests are loaded so they can be reversed and removed. A
        // missing bill throws KeyNotFoundException.
        var bill = await _context.EncBills
            .Include(b => b.DetailBills).Include(b => b.Repairs).Include(b => b.Changes).Include(b => b.EncRequests)
            .FirstOrDefaultAsync(b => b.IdEncBill == billId, ct)
            ?? throw new KeyNotFoundException("La venta no existe.");

        var entryType = await MovementTypeIdAsync("Entradas", ct);
        // Lines whose status price matches a repair were never taken from stock, so they are not
        // put back. A null line amount puts back zero units.
        var repairPrices = bill.Repairs.Select(r => r.IdProductStatusPrice).ToHashSet();
        foreach (var line in bill.DetailBills.Where(d => !repairPrices.Contains(d.IdProductStatusPrice)))
            await _inventory.MoveStockAsync(bill.IdBranchOffice, userId, await ProductOfAsync(line.IdProductStatusPrice, ct), line.IdProductStatusPrice,
                line.Amount ?? 0, entryType, ct);
        // Each exchange brought one returned unit back in at sale time, so cancelling takes that
        // one unit out again.
        foreach (var change in bill.Changes)
            await _inventory.MoveStockAsync(bill.IdBranchOffice, userId, await ProductOfAsync(change.IdProductStatusPriceLast, ct),
                change.IdProductStatusPriceLast, -1, await MovementTypeIdAsync("Salidas", ct), ct);

        // Exchanges and repairs are removed explicitly, before the bill itself is removed.
        _context.Changes.RemoveRange(bill.Changes);
        _context.Repairs.RemoveRange(bill.Repairs);
        _context.EncBills.Remove(bill);
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// This is the shared body of the two branch listings. With inStockOnly false it keeps rows
    /// with zero or null stock; with true it keeps only rows whose Amount is above zero. Only the
    /// product's State is checked.
    /// </summary>
    private async Task<IReadOnlyList<AvailableProductDto>> BranchProductsAsync(Guid branchOfficeId, bool inStockOnly, CancellationToken ct)
        => (await _context.BranchOfficeInventories.AsNoTracking()
            .Where(i => i.IdBranchOffice == branchOfficeId && i.IdProductNavigation.State == true && (!inStockOnly || i.Amount > 0))
            .OrderBy(i => i.IdProductNavigation.Name)
            .Select(i => new AvailableProductDto(i.IdBranchOfficeInventory, i.IdProductStatusPrice, i.IdProduct,
                i.IdProductNavigation.Code ?? string.Empty, i.IdProductNavigation.Name ?? string.Empty, i.IdProductNavigation.Description,
                i.IdProductNavigation.IdCategoryNavigation.Name, i.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name ?? string.Empty,
                i.IdProductStatusPriceNavigation.Price ?? 0, i.IdProductStatusPriceNavigation.MinimunPrice ?? 0, i.Amount ?? 0))
            .ToListAsync(ct)).AsReadOnly();

    /// <summary>
    /// Maps a status price to its product. FirstAsync throws InvalidOperationException when the
    /// status price does not exist.
    /// </summary>
    private Task<Guid> ProductOfAsync(Guid productStatusPriceId, CancellationToken ct)
        => _context.ProductStatusPrices.Where(sp => sp.IdProductStatusPrice == productStatusPriceId).Select(sp => sp.IdProduct).FirstAsync(ct);

    /// <summary>
    /// Movement types are identified by their Name text, so rows named exactly "Salidas" and
    /// "Entradas" must exist. A missing one throws.
    /// </summary>
    private Task<Guid> MovementTypeIdAsync(string name, CancellationToken ct)
        => _context.TypeMovementInventories.Where(t => t.Name == name).Select(t => t.IdTypeMovementInventory).FirstAsync(ct);
}
