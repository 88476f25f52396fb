using System.Text.Json;
using MediatR;
using SisInventarios.Application;

namespace SisInventarios.Api.Endpoints;

public static class MediateEndpoint
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    // Las requests de MediatR de Application, por nombre completo (el cliente manda X-Request-Type).
    private static readonly Dictionary<string, Type> RequestTypes = typeof(DependencyInjection).Assembly
        .GetTypes()
        .Where(t => t is { IsAbstract: false, IsGenericTypeDefinition: false } && typeof(IBaseRequest).IsAssignableFrom(t))
        .ToDictionary(t => t.FullName!);

    /// <summary>POST /api/mediate: deserializa la request indicada, la envía y responde su resultado en JSON.</summary>
    public static void MapMediateEndpoint(this IEndpointRouteBuilder app)
    {
        app.MapPost("/api/mediate", async (HttpRequest http, ISender sender, CancellationToken ct) =>
        {
            var typeName = http.Headers["X-Request-Type"].ToString();
            if (!RequestTypes.TryGetValue(typeName, out var type))
                return Results.BadRequest(new { detail = $"Tipo de solicitud desconocido: {typeName}" });

            var request = await JsonSerializer.DeserializeAsync(http.Body, type, Json, ct)
                          ?? throw new ArgumentException("El cuerpo de la solicitud está vacío.");
            var result = await sender.Send(request, ct);

            return result is null or Unit
                ? Results.NoContent()
                : Results.Json(result, Json);
        }).RequireAuthorization();
    }
}
