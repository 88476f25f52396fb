/*
 * MediatR request that yields a read-only list of small box type DTOs.
 */
using MediatR;
using SisInventarios.Application.DTOs;
using System.Collections.Generic;

namespace SisInventarios.Application.UseCases.BranchOffices.GetTypeSmallBoxes
{
    public sealed record GetTypeSmallBoxesQuery()
        : IRequest<IReadOnlyList<TypeSmallBoxDto>>;  // ← sin argumentos
}
