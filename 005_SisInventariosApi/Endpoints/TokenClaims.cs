using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using SisInventarios.Application.DTOs.Auth;

namespace SisInventarios.Api.Endpoints;

/// <summary>Claims del token de sesión y su emisión.</summary>
public static class TokenClaims
{
    public const string UserId = "sub";
    public const string UserName = "name";
    public const string BusinessId = "business_id";
    public const string RoleId = "role_id";
    public const string SysAdmin = "sysadmin";
    public const string Branch = "branch";
    public const string DeleteSales = "can_delete_sales";
    public const string ViewInventoryBranch = "can_view_inventory_branch";
    public const string ViewSalesBranch = "can_view_sales_branch";
    public const string ViewInvestedValue = "can_view_invested_value";

    public static string Issue(string key, AuthenticatedUserDto user, UserPermissionsDto perms)
    {
        var claims = new List<Claim>
        {
            new(UserId, user.UserId.ToString()),
            new(UserName, user.UserName),
            new(SysAdmin, user.IsSysAdmin.ToString()),
            new(DeleteSales, perms.CanDeleteSales.ToString()),
            new(ViewInventoryBranch, perms.CanViewInventoryBranch.ToString()),
            new(ViewSalesBranch, perms.CanViewSalesBranch.ToString()),
            new(ViewInvestedValue, perms.CanViewInvestedValue.ToString())
        };
        if (user.BusinessId is { } businessId) claims.Add(new(BusinessId, businessId.ToString()));
        if (user.RoleId is { } roleId) claims.Add(new(RoleId, roleId.ToString()));
        claims.AddRange(perms.BranchOfficeIds.Select(b => new Claim(Branch, b.ToString())));

        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(claims),
            Expires = DateTime.UtcNow.AddHours(12),
            SigningCredentials = new SigningCredentials(
                new SymmetricSecurityKey(Encoding.UTF8.GetBytes(key)), SecurityAlgorithms.HmacSha256)
        });
    }
}
