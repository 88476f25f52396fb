/*
 * Maps the login endpoint. It authenticates through one MediatR query, then loads permissions with
 * a second query that needs the user and role ids from the first. It replies with a token from
 * TokenClaims.Issue, built with the Jwt:Key setting, together with the user fields and permission
 * lists.
 */
using MediatR;
using SisInventarios.Application.UseCases.Auth.AuthenticateUser;
using SisInventarios.Application.UseCases.Auth.LoadUserPermissions;

namespace SisInventarios.Api.Endpoints;

public static class AuthEndpoints
{
    /// <summary>
    /// Bound from the JSON body of the POST.
    /// </summary>
    public sealed record LoginRequest(string UserName, string Password);

    /// <summary>POST /auth/login: 401 o el token con el usuario y sus permisos (forma que lee HttpScopedMediator).</summary>
    public static void MapAuthEndpoints(this IEndpointRouteBuilder app)
    {
        app.MapPost("/auth/login", async (LoginRequest body, ISender sender, IConfiguration config, CancellationToken ct) =>
        {
            var user = await sender.Send(new AuthenticateUserQuery(body.UserName, body.Password), ct);
            // Every failed authentication gets the same bare 401, with no body.
            if (user is null)
                return Results.Unauthorized();

            var perms = await sender.Send(new LoadUserPermissionsQuery(user.UserId, user.RoleId), ct);
            // The anonymous object is serialized as JSON. actionsByScreen becomes an array of
            // [permission, screen] pairs.
            return Results.Ok(new
            {
                token = TokenClaims.Issue(config["Jwt:Key"]!, user, perms),
                user.UserId,
                user.UserName,
                user.FullName,
                user.BusinessId,
                user.IsSysAdmin,
                user.RoleId,
                permissions = new
                {
                    screens = perms.ScreenButtonNames,
                    actions = perms.ActionButtonNames,
                    actionsByScreen = perms.ActionsByScreen.Select(a => new[] { a.Permission, a.Screen }),
                    branches = perms.BranchOfficeIds,
                    perms.CanDeleteSales,
                    perms.CanViewInventoryBranch,
                    perms.CanViewSalesBranch,
                    perms.CanViewInvestedValue
                }
            });
        });
    }
}
