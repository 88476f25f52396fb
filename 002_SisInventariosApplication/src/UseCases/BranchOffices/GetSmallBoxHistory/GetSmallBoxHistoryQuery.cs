/*
 * Carries the id of the small box whose history items are requested.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.BranchOffices.GetSmallBoxHistory;

public sealed record GetSmallBoxHistoryQuery(Guid SmallBoxId)
    : IRequest<IReadOnlyList<SmallBoxHistoryItemDto>>;
