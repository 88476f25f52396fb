/*
 * Parameterless query whose nullable Guid answer comes from GetRepairProductIdHandler.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Sales.GetRepairProductId;

public sealed record GetRepairProductIdQuery : IRequest<Guid?>;
