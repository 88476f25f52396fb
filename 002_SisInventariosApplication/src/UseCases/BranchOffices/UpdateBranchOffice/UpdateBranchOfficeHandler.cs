/*
 * Updates a branch office: loads it by id, applies the command's fields through its own Update
 * method, then replaces its assigned users and saves through the unit of work.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.UpdateBranchOffice;

public sealed class UpdateBranchOfficeHandler(
    IBranchOfficeRepository repo,
    IUnitOfWork uow
) : IRequestHandler<UpdateBranchOfficeCommand, Unit>
{
    public async Task<Unit> Handle(UpdateBranchOfficeCommand request, CancellationToken cancellationToken)
    {
        // A missing office stops the handler here with an InvalidOperationException, before any
        // change is made.
        var office = await repo.GetByIdAsync(request.Id, cancellationToken)
            ?? throw new InvalidOperationException($"Sucursal {request.Id} no encontrada.");

        office.Update(
            request.Name,
            request.Address,
            request.Phone,
            request.IdDepartment,
            request.Hours,
            request.Latitude,
            request.Longitude,
            request.WhatsappNumber);

        await repo.UpdateAsync(office, cancellationToken);
        await repo.ReplaceUsersAsync(request.Id, request.AssignedUserIds, cancellationToken);
        // Save runs once, after both repository calls.
        await uow.SaveChangesAsync(cancellationToken);
        return Unit.Value;
    }
}
