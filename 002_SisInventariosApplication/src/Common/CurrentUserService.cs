/*
 * Holds the signed-in user's identity and permission lists in memory and answers permission checks
 * from them. SetUser fills the identity fields and SetPermissions replaces the lists, branch ids
 * and flags; they are independent calls, so setting a new user does not change the permissions
 * until SetPermissions runs. Clear calls both with empty values. Every HasScreen and HasAction
 * check returns true when IsSysAdmin is set. Otherwise it does an exact, case-sensitive lookup in
 * the stored lists.
 */
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.Common;

/// <summary>
/// Usuario en curso, en memoria. La API llena uno por request y el cliente WPF guarda uno por sesión.
/// El SysAdmin tiene todas las pantallas y acciones.
/// </summary>
public sealed class CurrentUserService : ICurrentUserService
{
    /// <summary>
    /// The lists start empty, so before SetPermissions any check for a non-SysAdmin user returns
    /// false.
    /// </summary>
    private IReadOnlyList<string> _screens = [];
    private IReadOnlyList<string> _actions = [];
    /// <summary>
    /// Pairs of action button name and screen button name, matched together by the two-argument
    /// HasAction.
    /// </summary>
    private IReadOnlyList<(string Permission, string Screen)> _actionsByScreen = [];

    public Guid UserId { get; private set; }
    public string UserName { get; private set; } = string.Empty;
    public Guid? BusinessId { get; private set; }
    public Guid? RoleId { get; private set; }
    public bool IsSysAdmin { get; private set; }
    /// <summary>
    /// Authentication depends only on a non-empty user id, so Clear, which sets Guid.Empty, makes
    /// this false.
    /// </summary>
    public bool IsAuthenticated => UserId != Guid.Empty;

    public IReadOnlyList<Guid> BranchOfficeIds { get; private set; } = [];
    public bool CanDeleteSales { get; private set; }
    public bool CanViewInventoryBranch { get; private set; }
    public bool CanViewSalesBranch { get; private set; }
    public bool CanViewInvestedValue { get; private set; }

    public bool HasScreen(string buttonName) => IsSysAdmin || _screens.Contains(buttonName);

    public bool HasAction(string buttonName) => IsSysAdmin || _actions.Contains(buttonName);

    /// <summary>
    /// The tuple is compared element by element. With ("Borrar", "Ventas") stored,
    /// HasAction("Borrar", "Ventas") is true, but HasAction("Borrar", "Compras") is false.
    /// </summary>
    public bool HasAction(string buttonName, string screenName)
        => IsSysAdmin || _actionsByScreen.Contains((buttonName, screenName));

    public void SetUser(Guid userId, string userName, Guid? businessId, Guid? roleId, bool isSysAdmin)
    {
        UserId     = userId;
        UserName   = userName;
        BusinessId = businessId;
        RoleId     = roleId;
        IsSysAdmin = isSysAdmin;
    }

    /// <summary>
    /// Every call replaces all lists and flags, keeping the passed list instances as they are;
    /// there is no merge with earlier values.
    /// </summary>
    public void SetPermissions(IReadOnlyList<string> screenButtonNames, IReadOnlyList<string> actionButtonNames,
        IReadOnlyList<(string Permission, string Screen)> actionsByScreen,
        IReadOnlyList<Guid> branchOfficeIds, bool canDeleteSales, bool canViewInventoryBranch, bool canViewSalesBranch, bool canViewInvestedValue)
    {
        _screens               = screenButtonNames;
        _actions               = actionButtonNames;
        _actionsByScreen       = actionsByScreen;
        BranchOfficeIds        = branchOfficeIds;
        CanDeleteSales         = canDeleteSales;
        CanViewInventoryBranch = canViewInventoryBranch;
        CanViewSalesBranch     = canViewSalesBranch;
        CanViewInvestedValue   = canViewInvestedValue;
    }

    /// <summary>
    /// After this call IsAuthenticated, IsSysAdmin and all flags are false, and every permission
    /// check returns false.
    /// </summary>
    public void Clear()
    {
        SetUser(Guid.Empty, string.Empty, null, null, false);
        SetPermissions([], [], [], [], false, false, false, false);
    }
}
