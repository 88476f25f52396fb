/*
 * Holds the caller's identity and permissions: SetUser takes the identity fields, SetPermissions
 * takes the screen, action and branch data plus four capability flags, and Clear resets the
 * service, while the read-only members and the HasScreen and HasAction checks expose that state to
 * callers.
 */
namespace SisInventarios.Application.Common.Interfaces;

public interface ICurrentUserService
{
    Guid UserId { get; }
    string UserName { get; }
    Guid? BusinessId { get; }
    Guid? RoleId { get; }
    bool IsSysAdmin { get; }
    bool IsAuthenticated { get; }

    bool HasScreen(string buttonName);
    bool HasAction(string buttonName);
    bool HasAction(string buttonName, string screenName);
    /// <summary>
    /// BranchScope.AllowedFor returns this list as the allowed branches unless IsSysAdmin or
    /// CanViewSalesBranch is true, in which case it returns null and no branch restriction applies.
    /// </summary>
    IReadOnlyList<Guid> BranchOfficeIds { get; }
    bool CanDeleteSales { get; }
    bool CanViewInventoryBranch { get; }
    bool CanViewSalesBranch { get; }
    bool CanViewInvestedValue { get; }

    void SetUser(Guid userId, string userName, Guid? businessId, Guid? roleId, bool isSysAdmin);
    void SetPermissions(IReadOnlyList<string> screenButtonNames, IReadOnlyList<string> actionButtonNames,
        IReadOnlyList<(string Permission, string Screen)> actionsByScreen,
        IReadOnlyList<Guid> branchOfficeIds, bool canDeleteSales, bool canViewInventoryBranch, bool canViewSalesBranch, bool canViewInvestedValue);
    void Clear();
}
