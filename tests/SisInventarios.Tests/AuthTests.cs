/*
 * Checks login through /api/mediate: the seeded admin gets back its name, business, sysadmin flag
 * and permissions, a wrong password yields null instead of an error, and a raw post with no login
 * is answered 401.
 */
using System.Net;
using SisInventarios.Application.UseCases.Auth.AuthenticateUser;
using SisInventarios.Application.UseCases.Auth.LoadUserPermissions;
using SisInventarios.Application.UseCases.BranchOffices.GetUsersByBusiness;

namespace SisInventarios.Tests;

/// <summary>
/// All three tests share one ApiFactory, so they run against the same database.
/// </summary>
public sealed class AuthTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    [Fact]
    public async Task Login_of_the_seeded_user_returns_its_identity_and_permissions()
    {
        var client = api.Client();
        var user = await client.Send(new AuthenticateUserQuery("admin", "admin123"));

        Assert.NotNull(user);
        Assert.Equal("admin", user.UserName);
        Assert.Equal(ApiFactory.BusinessId, user.BusinessId);
        Assert.True(user.IsSysAdmin);
        var perms = await client.Send(new LoadUserPermissionsQuery(user.UserId, user.RoleId));
        Assert.NotNull(perms);
        // The client that logged in can run a business-scoped query, unlike the raw client in the
        // last test.
        Assert.Contains(await client.Send(new GetUsersByBusinessQuery(ApiFactory.BusinessId)), u => u.Username == "admin");
    }

    [Fact]
    public async Task Wrong_password_returns_null()
    {
        Assert.Null(await api.Client().Send(new AuthenticateUserQuery("admin", "otra")));
    }

    [Fact]
    public async Task Request_without_login_is_refused()
    {
        using var http = api.CreateClient();
        // The body is the request as JSON and the header names its type by full name; no login has
        // been made on this HttpClient.
        using var req = new HttpRequestMessage(HttpMethod.Post, "/api/mediate") { Content = new StringContent($"{{\"businessId\":\"{ApiFactory.BusinessId}\"}}") };
        req.Headers.Add("X-Request-Type", typeof(GetUsersByBusinessQuery).FullName);

        using var resp = await http.SendAsync(req);

        Assert.Equal(HttpStatusCode.Unauthorized, resp.StatusCode);
    }
}
