/*
 * Serves small box history queries by forwarding the small box id and the cancellation token to
 * the history reader.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.BranchOffices.GetSmallBoxHistory;

public sealed class GetSmallBoxHistoryHandler(ISmallBoxHistoryReader reader)
    : IRequestHandler<GetSmallBoxHistoryQuery, IReadOnlyList<SmallBoxHistoryItemDto>>
{
    /// <summary>
    /// Returns the reader's task directly rather than awaiting it here.
    /// </summary>
    public Task<IReadOnlyList<SmallBoxHistoryItemDto>> Handle(
        GetSmallBoxHistoryQuery request, CancellationToken cancellationToken)
        => reader.GetHistoryAsync(request.SmallBoxId, cancellationToken);
}
