using MediatR;

namespace SisInventarios.Application.UseCases.Sales.CancelSale;

/// <summary>
/// Anula una venta.
/// </summary>
public sealed record CancelSaleCommand(Guid BillId, Guid UserId) : IRequest<Unit>;
