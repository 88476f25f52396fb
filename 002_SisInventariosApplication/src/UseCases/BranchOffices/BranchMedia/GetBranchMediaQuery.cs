/*
 * Requests the media of one branch office as a read-only list of BranchMediaDto.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed record GetBranchMediaQuery(Guid BranchOfficeId) : IRequest<IReadOnlyList<BranchMediaDto>>;
