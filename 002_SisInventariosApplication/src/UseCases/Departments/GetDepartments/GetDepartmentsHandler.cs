/*
 * Answers a parameterless query by returning the department list straight from
 * IDepartmentRepository.GetAllAsync, with no filtering or mapping in the handler.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Departments.GetDepartments;

public sealed record GetDepartmentsQuery() : IRequest<IReadOnlyList<DepartmentDto>>;

public sealed class GetDepartmentsHandler
    : IRequestHandler<GetDepartmentsQuery, IReadOnlyList<DepartmentDto>>
{
    private readonly IDepartmentRepository _repo;
    public GetDepartmentsHandler(IDepartmentRepository repo) => _repo = repo;

    /// <summary>
    /// The cancellation token is passed through unchanged to the repository.
    /// </summary>
    public Task<IReadOnlyList<DepartmentDto>> Handle(GetDepartmentsQuery request, CancellationToken ct)
        => _repo.GetAllAsync(ct);
}
