/*
 * Stores and advances inter-branch requests. Each state-changing method loads a tracked, active
 * request through FindAsync, together with its lines, prices and products. It then checks
 * CurrentState, applies the changes and saves once at the end. Sending and receiving move stock
 * line by line through an InventoryRepository that shares this context. A refunded cancellation
 * debits the destination's petty cash through SmallBoxRepository. Listings go through ListAsync,
 * which resolves the names of the four user roles in a second query.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

// Solicitudes entre sucursales: la sucursal destino (deposit) pide, el administrador asigna la sucursal origen (send),
// el origen envía (sale su stock) y el destino recibe (entra el stock). Estados en CurrentState:
// Pendiente → Asignada → Enviada → Recibida; Cancelada antes del envío. State = fila activa.
public sealed class RequestRepository : IRequestRepository
{
    /// <summary>
    /// These exact strings are written to and compared against CurrentState. A value with any other
    /// spelling matches no state check.
    /// </summary>
    private const string Pendiente = "Pendiente", Asignada = "Asignada", Enviada = "Enviada", Recibida = "Recibida", Cancelada = "Cancelada";

    private readonly AppDbContext _context;
    private readonly InventoryRepository _inventory;
    /// <summary>
    /// The inventory helper is built on this same context instance, so its reads and writes see the
    /// request's tracked entities.
    /// </summary>
    public RequestRepository(AppDbContext context) { _context = context; _inventory = new InventoryRepository(context); }

    /// <summary>
    /// Lists every active request whose destination branch belongs to the business, whatever its
    /// state.
    /// </summary>
    public Task<IReadOnlyList<RequestDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
        => ListAsync(r => r.IdBranchOfficeDepositNavigation!.IdBussines == businessId, ct);

    // Solicitudes de venta ya recibidas en la sucursal, listas para facturar.
    public Task<IReadOnlyList<RequestDto>> GetPendingVentaRequestsAsync(Guid branchId, CancellationToken ct = default)
        => ListAsync(r => r.IdBranchOfficeDeposit == branchId && r.Sale == true && r.CurrentState == Recibida, ct);

    // Received: asignadas a una sucursal del usuario para enviar; Sent: creadas en la empresa y aún sin asignar.
    public async Task<(int Received, int Sent)> GetPendingCountsAsync(Guid businessId, IReadOnlyList<Guid> branchIds, CancellationToken ct = default)
    {
        // Both counts start from active rows only.
        var active = _context.EncRequests.AsNoTracking().Where(r => r.State == true);
        // Counts assigned requests whose origin is one of the given branches.
        var received = await active.CountAsync(r => r.CurrentState == Asignada && branchIds.Contains(r.IdBranchOfficeSend!.Value), ct);
        // Counts pending requests across the whole business, without using branchIds.
        var sent = await active.CountAsync(r => r.CurrentState == Pendiente && r.IdBranchOfficeDepositNavigation!.IdBussines == businessId, ct);
        return (received, sent);
    }

    /// <summary>
    /// For each requested line, Available is the sum of the origin branch's inventory for the same
    /// product-status-price, with null counted as 0. The last value is the surplus or shortfall.
    /// Example: requested 5 and available 3 gives -2.
    /// </summary>
    public async Task<IReadOnlyList<StockComparisonDto>> GetStockComparisonAsync(Guid requestId, Guid originBranchId, CancellationToken ct = default)
        => (await _context.DetailRequests.AsNoTracking()
                .Where(d => d.IdEncRequest == requestId)
                .Select(d => new
                {
                    Name = d.IdProductStatusPriceNavigation!.IdProductNavigation.Name,
                    Status = d.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name,
                    Requested = d.Amount ?? 0,
                    Available = _context.BranchOfficeInventories
                        .Where(i => i.IdBranchOffice == originBranchId && i.IdProductStatusPrice == d.IdProductStatusPrice)
                        .Sum(i => i.Amount) ?? 0
                })
                .ToListAsync(ct))
            .Select(x => new StockComparisonDto(x.Name ?? string.Empty, x.Status ?? string.Empty, x.Requested, x.Available, x.Available - x.Requested))
            .ToList().AsReadOnly();

    // Una solicitud de venta guarda sus pagos del anticipo como un comprobante (EncBill con su pago) enlazado en IdEncBill.
    public async Task CreateAsync(Guid destinationBranchId, Guid userId, bool isSale, string? name, string? phone, string? address, string? observation,
        decimal total, decimal advance, IReadOnlyList<RequestLineInput> lines, IReadOnlyList<SalePaymentInput>? payments, string? billNumber,
        CancellationToken ct = default)
    {
        // One timestamp is shared by the request and its advance bill.
        var now = DateTime.Now;
        // Remaining is total minus advance, so 500 with an advance of 200 leaves 300. Each line's
        // subtotal is its unit price times its amount.
        var request = new EncRequest
        {
            IdEncRequest = Guid.NewGuid(), IdBranchOfficeDeposit = destinationBranchId, IdUserDeposit = userId,
            Name = name, Phone = phone, Address = address, ObservationRequest = observation, CreateDate = now,
            Total = total, Advance = advance, Remaining = total - advance, CurrentState = Pendiente, State = true, Sale = isSale,
            Invoice = billNumber,
            DetailRequests = lines.Select(l => new DetailRequest
            {
                IdDetailRequest = Guid.NewGuid(), IdProductStatusPrice = l.ProductStatusPriceId, Amount = l.Amount,
                PriceUnit = l.PriceUnit, SubTotal = l.PriceUnit * l.Amount
            }).ToList()
        };

        // The advance bill is created only when at least one payment is given. Its Total is the
        // advance, while the payment record's Total is the sum of the payment amounts.
        if (payments is { Count: > 0 })
        {
            var bill = new EncBill
            {
                IdEncBill = Guid.NewGuid(), IdBranchOffice = destinationBranchId, IdUser = userId, NoBill = billNumber,
                Name = name, Phone = phone, Observatiion = observation, CreateDate = now, Total = advance
            };
            bill.EncPaymentBills.Add(new EncPaymentBill
            {
                IdEncPaymentBill = Guid.NewGuid(), IdUser = userId, IdBranchOffice = destinationBranchId, IdEncBill = bill.IdEncBill,
                CreateDate = now, Total = payments.Sum(p => p.Amount),
                DetailPaymentBills = payments.Select(p => new DetailPaymentBill
                {
                    IdDetailPaymentBill = Guid.NewGuid(), IdTypePayment = p.TypePaymentId, Money = p.Amount,
                    Percentage = p.InterestPercentage, AmountQuota = p.QuotaCount
                }).ToList()
            });
            _context.EncBills.Add(bill);
            // Links the request to the bill so the advance can be traced from the request.
            request.IdEncBill = bill.IdEncBill;
        }

        _context.EncRequests.Add(request);
        // A single SaveChanges inserts the request, its lines, and any bill and payments together.
        await _context.SaveChangesAsync(ct);
    }

    public async Task AssignOriginAsync(Guid requestId, Guid originBranchId, Guid managerId, string? observation, CancellationToken ct = default)
    {
        var request = await FindAsync(requestId, ct);
        // Reassignment is allowed while the request is still Asignada, and it overwrites the
        // previous origin and manager.
        if (request.CurrentState is not (Pendiente or Asignada))
            throw new InvalidOperationException("La solicitud ya fue enviada o cerrada.");

        request.IdBranchOfficeSend = originBranchId;
        request.IdUserManager = managerId;
        request.ManagerDate = DateTime.Now;
        // Appends the manager's note on a new line instead of replacing the earlier text.
        request.ObservationRequest = Note(request.ObservationRequest, observation);
        request.CurrentState = Asignada;
        await _context.SaveChangesAsync(ct);
    }

    public async Task SendAsync(Guid requestId, Guid userId, string? guide, string? observation, CancellationToken ct = default)
    {
        var request = await FindAsync(requestId, ct);
        if (request.CurrentState != Asignada)
            throw new InvalidOperationException("La solicitud no está asignada a una sucursal de origen.");

        // Stock leaves the origin branch first. An insufficient-stock exception stops the method
        // before the state becomes Enviada.
        await MoveStockAsync(request, request.IdBranchOfficeSend!.Value, userId, "Salidas", ct);
        request.IdUserSend = userId;
        request.SendDate = DateTime.Now;
        request.Gia = guide;
        request.ObservationRequest = Note(request.ObservationRequest, observation);
        request.CurrentState = Enviada;
        await _context.SaveChangesAsync(ct);
    }

    public async Task ReceiveAsync(Guid requestId, Guid userId, CancellationToken ct = default)
    {
        var request = await FindAsync(requestId, ct);
        if (request.CurrentState != Enviada)
            throw new InvalidOperationException("La solicitud no fue enviada.");

        // Adds the received quantities to the destination branch, the mirror of the removal in
        // SendAsync.
        await MoveStockAsync(request, request.IdBranchOfficeDeposit!.Value, userId, "Entradas", ct);
        request.IdUserClose = userId;
        request.CloseDate = DateTime.Now;
        request.CurrentState = Recibida;
        await _context.SaveChangesAsync(ct);
    }

    // Con devolución, el anticipo sale de la caja chica de la sucursal destino como un egreso.
    public async Task CancelAsync(Guid requestId, Guid userId, bool refund, CancellationToken ct = default)
    {
        var request = await FindAsync(requestId, ct);
        // Only states before sending are accepted, so no stock has moved and none needs reversing.
        if (request.CurrentState is not (Pendiente or Asignada))
            throw new InvalidOperationException("Solo se puede cancelar una solicitud que no fue enviada.");

        // The refund runs only with a positive advance. A null Advance fails the comparison and
        // skips it.
        if (refund && request.Advance > 0)
        {
            var advance = request.Advance.Value;
            // Uses the oldest petty cash box of the destination branch, and throws if the branch
            // has none.
            var box = await _context.SmallBoxes.OrderBy(s => s.CreateDate).FirstOrDefaultAsync(s => s.IdBranchOffice == request.IdBranchOfficeDeposit, ct)
                ?? throw new InvalidOperationException("La sucursal no tiene caja chica.");
            // The refund cannot exceed the box balance, with a null balance counted as 0.
            if (advance > (box.Amont ?? 0))
                throw new InvalidOperationException("No se puede retirar más del monto disponible en caja.");

            // Takes the first active petty cash type marked "-". FirstAsync throws if there is
            // none.
            var egreso = await _context.TypeSmallBoxes.AsNoTracking().Where(t => t.Type == "-" && t.State == true)
                .Select(t => t.IdTypeSmallBox).FirstAsync(ct);
            var smallBoxes = new SmallBoxRepository(_context);
            // Example: a balance of 1000 and an advance of 200 leaves 800, followed by a history
            // entry for the 200.
            await smallBoxes.UpdateBalanceAsync(box.IdSmallBox, (box.Amont ?? 0) - advance, ct);
            await smallBoxes.AddHistoryRecordAsync(box.IdSmallBox, egreso, advance, $"Devolución de anticipo: {request.Name}", userId, ct);
        }

        request.IdUserClose = userId;
        request.CloseDate = DateTime.Now;
        request.CurrentState = Cancelada;
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// The request is loaded tracked so the callers' changes are saved. The includes supply the
    /// product names and ids that MoveStockAsync needs. A missing or inactive request throws
    /// KeyNotFoundException.
    /// </summary>
    private async Task<EncRequest> FindAsync(Guid requestId, CancellationToken ct)
        => await _context.EncRequests.Include(r => r.DetailRequests).ThenInclude(d => d.IdProductStatusPriceNavigation)
               .ThenInclude(sp => sp!.IdProductNavigation)
               .FirstOrDefaultAsync(r => r.IdEncRequest == requestId && r.State == true, ct)
           ?? throw new KeyNotFoundException("Solicitud no encontrada.");

    // Cada línea entra ("Entradas") o sale ("Salidas") de la sucursal con su movimiento de inventario.
    private async Task MoveStockAsync(EncRequest request, Guid branchId, Guid userId, string movement, CancellationToken ct)
    {
        // The movement type is matched by exact name. First throws if no type has that name.
        var typeId = (await _inventory.GetMovementTypesAsync(ct)).First(t => t.Name == movement).Id;
        var sign = movement == "Salidas" ? -1 : 1;
        foreach (var line in request.DetailRequests)
        {
            var price = line.IdProductStatusPriceNavigation!;
            var amount = line.Amount ?? 0;
            // Current stock is read per line, and the check applies only to outgoing movements.
            // Example: moving 4 out with 3 in stock throws and reports the current stock of 3.
            var (_, before) = await _inventory.GetStockAsync(branchId, price.IdProductStatusPrice, ct);
            if (sign < 0 && amount > before)
                throw new InvalidOperationException($"Stock insuficiente de {price.IdProductNavigation.Name} en la sucursal de origen. Stock actual: {before}.");

            // The signed amount carries the direction, so sending 3 units passes -3.
            await _inventory.MoveStockAsync(branchId, userId, price.IdProduct, price.IdProductStatusPrice, sign * amount, typeId, ct);
        }
    }

    /// <summary>
    /// Joins notes: "A" plus "B" gives "A", a newline, then "B". A blank added note keeps the
    /// current text, and a blank current note takes the added one.
    /// </summary>
    private static string? Note(string? current, string? added)
        => string.IsNullOrWhiteSpace(added) ? current : string.IsNullOrWhiteSpace(current) ? added : $"{current}\n{added}";

    /// <summary>
    /// Applies the active-row filter before the caller's filter and lists the newest requests
    /// first. The detail lines are projected in the same query.
    /// </summary>
    private async Task<IReadOnlyList<RequestDto>> ListAsync(Expression<Func<EncRequest, bool>> filter, CancellationToken ct)
    {
        var rows = await _context.EncRequests.AsNoTracking()
            .Where(r => r.State == true).Where(filter)
            .OrderByDescending(r => r.CreateDate)
            .Select(r => new
            {
                Request = r,
                Destination = r.IdBranchOfficeDepositNavigation!.Name,
                Origin = r.IdBranchOfficeSendNavigation!.Name,
                Details = r.DetailRequests.Select(d => new RequestDetailDto(
                    d.IdDetailRequest, d.IdProductStatusPrice ?? Guid.Empty, d.IdProductStatusPriceNavigation!.IdProduct,
                    d.IdProductStatusPriceNavigation.IdProductNavigation.Code ?? string.Empty,
                    d.IdProductStatusPriceNavigation.IdProductNavigation.Name ?? string.Empty,
                    d.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name ?? string.Empty,
                    d.IdProductStatusPriceNavigation.IdProductNavigation.IdCategoryNavigation.Name ?? string.Empty,
                    d.Amount ?? 0, d.PriceUnit ?? 0, d.SubTotal ?? 0)).ToList()
            })
            .ToListAsync(ct);

        // Gathers the depositing, managing, sending and closing user ids. OfType drops the nulls
        // of roles not yet filled, and Distinct leaves one lookup per user.
        var userIds = rows.SelectMany(x => new[] { x.Request.IdUserDeposit, x.Request.IdUserManager, x.Request.IdUserSend, x.Request.IdUserClose })
            .OfType<Guid>().Distinct().ToList();
        var users = (await _context.Users.AsNoTracking().Where(u => userIds.Contains(u.Id)).ToListAsync(ct))
            .ToDictionary(u => u.Id, u => u.FullName);
        // A role with no user, or with a user who is not found, shows as an empty string.
        string UserName(Guid? id) => id is { } g && users.TryGetValue(g, out var n) ? n : string.Empty;

        return rows.Select(x =>
        {
            var r = x.Request;
            // Converts null fields to empty strings, zeros, false or Guid.Empty so the DTO never
            // carries those nulls, except for the origin id and the dates.
            return new RequestDto(r.IdEncRequest, r.IdBranchOfficeDeposit ?? Guid.Empty, x.Destination ?? string.Empty,
                r.IdBranchOfficeSend, x.Origin ?? string.Empty, r.Name ?? string.Empty, r.Phone ?? string.Empty,
                r.Address ?? string.Empty, r.ObservationRequest ?? string.Empty, r.Gia ?? string.Empty, r.CurrentState ?? string.Empty,
                r.Sale ?? false, r.Total ?? 0, r.Advance ?? 0, r.Remaining ?? 0, r.CreateDate, r.ManagerDate, r.SendDate, r.CloseDate,
                UserName(r.IdUserDeposit), UserName(r.IdUserManager), UserName(r.IdUserSend), UserName(r.IdUserClose), x.Details);
        }).ToList().AsReadOnly();
    }
}
