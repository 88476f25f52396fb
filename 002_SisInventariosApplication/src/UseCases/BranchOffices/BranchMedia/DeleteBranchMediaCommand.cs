/*
 * Names the single branch media entry to delete; handling it yields only Unit.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed record DeleteBranchMediaCommand(Guid MediaId) : IRequest<Unit>;
