/*
 * Runs on each request and copies the authenticated user's token claims into the scoped
 * ICurrentUserService before the rest of the pipeline runs. Requests without an authenticated
 * identity or a parseable user id claim pass through with the service left unset.
 */
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Api.Endpoints;

/// <summary>Llena el ICurrentUserService de la request con los claims del token.</summary>
public sealed class CurrentUserMiddleware(RequestDelegate next)
{
    public async Task InvokeAsync(HttpContext http, ICurrentUserService currentUser)
    {
        var user = http.User;
        if (user.Identity?.IsAuthenticated == true && Guid.TryParse(user.FindFirst(TokenClaims.UserId)?.Value, out var userId))
        {
            // Missing or unparseable claims read as false or null instead of failing the request.
            bool Flag(string claim) => bool.TryParse(user.FindFirst(claim)?.Value, out var v) && v;
            Guid? Id(string claim) => Guid.TryParse(user.FindFirst(claim)?.Value, out var v) ? v : null;

            currentUser.SetUser(userId, user.FindFirst(TokenClaims.UserName)?.Value ?? "",
                Id(TokenClaims.BusinessId), Id(TokenClaims.RoleId), Flag(TokenClaims.SysAdmin));
            // The screen, action and per-screen lists are passed empty. Only the branch ids and
            // the four flags are restored from the token.
            currentUser.SetPermissions([], [], [],
                user.FindAll(TokenClaims.Branch).Select(c => Guid.Parse(c.Value)).ToList(),
                Flag(TokenClaims.DeleteSales), Flag(TokenClaims.ViewInventoryBranch),
                Flag(TokenClaims.ViewSalesBranch), Flag(TokenClaims.ViewInvestedValue));
        }
        await next(http);
    }
}
