/*
 * Loads a business's users, keeps the active ones, sorts them by full name and maps each to a
 * summary of id, full name and user name.
 */
using MediatR;
using SisInventarios.Application.DTOs;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.GetUsersByBusiness;

public sealed class GetUsersByBusinessHandler(IUserRepository userRepo) : IRequestHandler<GetUsersByBusinessQuery, IReadOnlyList<UserSummaryDto>>
{
    public async Task<IReadOnlyList<UserSummaryDto>> Handle(GetUsersByBusinessQuery request, CancellationToken cancellationToken)
    {
        var users = await userRepo.GetByBusinessIdAsync(request.BusinessId, cancellationToken);
        return users
            .Where(u => u.State != false)
            .OrderBy(u => u.FullName)
            .Select(u => new UserSummaryDto(u.Id, u.FullName, u.UserName))
            .ToList()
            .AsReadOnly();
    }
}
