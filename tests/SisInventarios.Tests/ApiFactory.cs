/*
 * Runs the API in-process against its own uniquely named PostgreSQL database, filled from the seed
 * script and dropped when the fixture is disposed. The constructor's order matters: reading
 * Services builds the host first, and only after that step are the seed rows inserted. Tests get
 * HttpScopedMediator clients over CreateClient, and LoginAsync hands back a client that has
 * already authenticated, which the tests reuse for later sends.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Npgsql;
using SisInventarios.Application.UseCases.Auth.AuthenticateUser;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

/// <summary>
/// The API over a fresh PostgreSQL database (schema from the model, rows from stubs/db/seed.sql),
/// one per test class. Clients are the WPF client's HttpScopedMediator.
/// </summary>
public sealed class ApiFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// Business of the seeded admin user; AuthTests asserts the login returns this id.
    /// </summary>
    public static readonly Guid BusinessId = Guid.Parse("11111111-1111-1111-1111-111111111111");
    /// <summary>
    /// Server-level settings only: a database name is appended for the test database, or postgres
    /// when dropping it.
    /// </summary>
    private const string Server = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";
    /// <summary>
    /// A fresh name per fixture instance keeps test classes from sharing rows; the "N" format has
    /// no hyphens, so the name can appear unquoted in DROP DATABASE.
    /// </summary>
    private readonly string _database = "sisinv_test_" + Guid.NewGuid().ToString("N");

    public ApiFactory()
    {
        _ = Services; // starts the host: EnsureCreated builds the database and its schema
        Exec(ConnectionString, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")));
    }

    public string ConnectionString => $"{Server};Database={_database}";

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseEnvironment("Development");
        // Points the API at this fixture's database instead of its configured one.
        builder.UseSetting("ConnectionStrings:DefaultConnection", ConnectionString);
    }

    public HttpScopedMediator Client() => new(CreateClient());

    public async Task<HttpScopedMediator> LoginAsync(string userName = "admin", string password = "admin123")
    {
        var client = Client();
        // A failed login fails the calling test here rather than at a later request.
        Assert.NotNull(await client.Send(new AuthenticateUserQuery(userName, password)));
        return client;
    }

    public void Exec(string connectionString, string sql)
    {
        using var conn = new NpgsqlConnection(connectionString);
        conn.Open();
        using var cmd = new NpgsqlCommand(sql, conn);
        cmd.ExecuteNonQuery();
    }

    public void Exec(string sql) => Exec(ConnectionString, sql);

    protected override void Dispose(bool disposing)
    {
        // Stopping the host first lets its connections be released before the drop.
        base.Dispose(disposing);
        NpgsqlConnection.ClearAllPools();
        // The drop runs from the postgres database because a session cannot drop the database it
        // is connected to; FORCE ends any sessions still open.
        Exec(Server + ";Database=postgres", $"DROP DATABASE IF EXISTS {_database} WITH (FORCE)");
    }
}
