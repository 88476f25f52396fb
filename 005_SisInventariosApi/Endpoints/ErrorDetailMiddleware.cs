/*
 * Wraps the rest of the pipeline and turns thrown exceptions into a status code plus a JSON detail
 * message, without rethrowing them.
 */
using FluentValidation;

namespace SisInventarios.Api.Endpoints;

/// <summary>
/// Las negativas de los handlers llegan al cliente como {"detail": mensaje}, que es lo que
/// HttpScopedMediator muestra.
/// </summary>
public sealed class ErrorDetailMiddleware(RequestDelegate next, ILogger<ErrorDetailMiddleware> logger)
{
    public async Task InvokeAsync(HttpContext http)
    {
        try
        {
            await next(http);
        }
        catch (Exception ex) when (!http.Response.HasStarted)
        {
            // Once the response has started, the filter above lets the exception propagate, since
            // the status code can no longer change. The first matching case wins, so
            // ArgumentNullException, a subclass of ArgumentException, maps to 400. Validation
            // messages are joined with spaces. Any other exception gets a fixed message, and only
            // those 500 cases are logged.
            var (status, detail) = ex switch
            {
                ValidationException v => (400, string.Join(" ", v.Errors.Select(e => e.ErrorMessage))),
                UnauthorizedAccessException => (403, ex.Message),
                KeyNotFoundException => (404, ex.Message),
                InvalidOperationException or ArgumentException or System.Text.Json.JsonException => (400, ex.Message),
                _ => (500, "No se pudo completar la operación.")
            };
            if (status == 500) logger.LogError(ex, "Error no controlado en {Path}", http.Request.Path);
            http.Response.StatusCode = status;
            await http.Response.WriteAsJsonAsync(new { detail });
        }
    }
}
