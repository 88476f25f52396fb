using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using SisInventarios.Api.Endpoints;
using SisInventarios.Application;
using SisInventarios.Application.Common;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Infrastructure;
using SisInventarios.Infrastructure.Data;
using SisInventarios.Infrastructure.Services;

var builder = WebApplication.CreateBuilder(args);
var config = builder.Configuration;

builder.Services.AddApplication();
builder.Services.AddInfrastructure(config);
builder.Services.AddScoped<ICurrentUserService, CurrentUserService>();

builder.Services
    .AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(o =>
    {
        o.MapInboundClaims = false;
        o.TokenValidationParameters = new TokenValidationParameters
        {
            ValidateIssuer = false,
            ValidateAudience = false,
            ValidateIssuerSigningKey = true,
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config["Jwt:Key"] ?? "")),
            NameClaimType = TokenClaims.UserName
        };
    });
builder.Services.AddAuthorization();

var app = builder.Build();

// Chequeo de configuración obligatoria (ver StartupConfigValidator): cada problema, un log Critical.
var problems = StartupConfigValidator.Validate(
    config["Jwt:Key"],
    config.GetConnectionString("DefaultConnection"),
    config.GetValue<Guid>("Portal:BusinessId"),
    app.Services.GetRequiredService<IOptions<WasabiOptions>>().Value.IsConfigured);
foreach (var problem in problems)
    app.Logger.LogCritical("Configuración inválida: {Problem}", problem);

// PostgreSQL es el reemplazo local de SQL Server: su esquema sale del modelo (las migraciones son de SQL Server).
if (string.Equals(config["Database:Provider"], "PostgreSQL", StringComparison.OrdinalIgnoreCase))
{
    using var scope = app.Services.CreateScope();
    scope.ServiceProvider.GetRequiredService<AppDbContext>().Database.EnsureCreated();
}

app.UseMiddleware<ErrorDetailMiddleware>();
app.UseAuthentication();
app.UseMiddleware<CurrentUserMiddleware>();
app.UseAuthorization();

app.MapAuthEndpoints();
app.MapMediateEndpoint();
app.MapPreviewEndpoints();
app.MapPublicEndpoints();
app.MapMediaEndpoints();

app.Run();

public partial class Program;
