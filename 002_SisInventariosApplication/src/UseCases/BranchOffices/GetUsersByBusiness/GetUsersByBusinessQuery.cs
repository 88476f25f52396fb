/*
 * Query carrying the business whose users the matching handler lists.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.BranchOffices.GetUsersByBusiness;

public sealed record GetUsersByBusinessQuery(Guid BusinessId) : IRequest<IReadOnlyList<UserSummaryDto>>;
