/*
 * Carries the branch office id whose assigned user ids are requested.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.BranchOffices.GetAssignedUserIds;

public sealed record GetAssignedUserIdsQuery(Guid BranchOfficeId)
    : IRequest<IReadOnlyList<Guid>>;
