/*
 * Carries what is needed to create a request for a destination branch: contact details, totals,
 * advance and product lines, plus payments and a bill number that default to null.
 */
using SisInventarios.Application.DTOs;
using MediatR;

namespace SisInventarios.Application.UseCases.Requests.CreateRequest;

public sealed record CreateRequestCommand(
    Guid DestinationBranchId,
    Guid UserId,
    bool IsSale,
    string? Name,
    string? Phone,
    string? Address,
    string? Observation,
    decimal Total,
    decimal Advance,
    IReadOnlyList<RequestLineInput> Lines,
    IReadOnlyList<SalePaymentInput>? Payments = null,
    string? BillNumber = null) : IRequest<Unit>;
