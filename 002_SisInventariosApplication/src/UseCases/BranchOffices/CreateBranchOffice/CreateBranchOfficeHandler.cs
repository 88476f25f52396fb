/*
 * Builds the branch and its small box and commits both in one save. Then, only when users were
 * chosen, it replaces the branch's user list in a second save, and finally returns the branch's
 * Id.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Entities;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.CreateBranchOffice;

public sealed class CreateBranchOfficeHandler : IRequestHandler<CreateBranchOfficeCommand, Guid>
{
    private readonly IBranchOfficeRepository  _repo;
    private readonly ISmallBoxRepository      _smallBoxRepo;
    private readonly IUnitOfWork              _uow;

    public CreateBranchOfficeHandler(
        IBranchOfficeRepository  repo,
        ISmallBoxRepository      smallBoxRepo,
        IUnitOfWork              uow)
    {
        _repo        = repo;
        _smallBoxRepo = smallBoxRepo;
        _uow         = uow;
    }

    public async Task<Guid> Handle(CreateBranchOfficeCommand request, CancellationToken cancellationToken)
    {
        var branch = BranchOffice.Create(
            request.BusinessId, request.Name, request.Address,
            request.Phone, request.IdDepartment,
            request.Hours, request.Latitude, request.Longitude, request.WhatsappNumber);

        await _repo.AddAsync(branch, cancellationToken);

        // The box is tied to branch.Id before any save, so it relies on the Id the branch object
        // holds right after Create.
        var smallBox = SmallBox.Create(branch.Id, request.InitialBalance);
        await _smallBoxRepo.AddAsync(smallBox, cancellationToken);

        // The user replacement runs only after this commit, so a failure there can leave the
        // branch and box already stored.
        await _uow.SaveChangesAsync(cancellationToken);

        // An empty list skips the replacement and its extra save, while a null list would throw on
        // Count.
        if (request.AssignedUserIds.Count > 0)
        {
            await _repo.ReplaceUsersAsync(branch.Id, request.AssignedUserIds, cancellationToken);
            await _uow.SaveChangesAsync(cancellationToken);
        }

        return branch.Id;
    }
}
