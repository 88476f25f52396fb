using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.Common;

/// <summary>
/// Restricción de acceso por sucursal. Si el usuario tiene <c>ViewSalesBranch</c> (o es SysAdmin),
/// no se restringe y ve todas las sucursales del negocio. Si no, queda limitado a las sucursales
/// asociadas a su usuario (<see cref="ICurrentUserService.BranchOfficeIds"/>). El filtrado por
/// empresa ya lo garantiza el Global Query Filter de BusinessId en la DB.
/// </summary>
public static class BranchScope
{
    public static IReadOnlyCollection<Guid>? AllowedFor(ICurrentUserService user)
        => user.IsSysAdmin || user.CanViewSalesBranch ? null
                                                      : user.BranchOfficeIds;

    public static void EnsureAllowed(ICurrentUserService user, Guid? requestedBranchId)
    {
        var allowed = AllowedFor(user);
        if (allowed is not null && requestedBranchId is not null
            && requestedBranchId != Guid.Empty
            && !allowed.Contains(requestedBranchId.Value))
            throw new UnauthorizedAccessException("No tenés acceso a la sucursal indicada.");
    }
}
