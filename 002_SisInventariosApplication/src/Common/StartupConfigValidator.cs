namespace SisInventarios.Application.Common;

/// <summary>
/// Chequea que la configuración obligatoria para que la API arranque (y los
/// endpoints principales funcionen) esté seteada. Devuelve la lista de
/// variables que faltan o son inválidas.
///
/// Vive en Application — sin dependencias externas — para que los tests
/// unitarios puedan ejercitarla con facilidad. Program.cs la invoca después
/// del registro de servicios y antes de la primera request, y escribe un log
/// Critical con todos los problemas encontrados.
/// </summary>
public static class StartupConfigValidator
{
    public const int MinJwtKeyLength = 32;

    public static IReadOnlyList<string> Validate(
        string? jwtKey,
        string? connectionString,
        Guid portalBusinessId,
        bool wasabiConfigured)
    {
        var errors = new List<string>();

        if (string.IsNullOrWhiteSpace(jwtKey))
            errors.Add("Jwt:Key falta (variable Jwt__Key). Sin ella no se pueden emitir tokens: el login fallaría con un 500.");
        else if (jwtKey.Length < MinJwtKeyLength)
            errors.Add($"Jwt:Key es demasiado corta ({jwtKey.Length} caracteres; mínimo {MinJwtKeyLength}).");

        if (string.IsNullOrWhiteSpace(connectionString))
            errors.Add("ConnectionStrings:DefaultConnection falta (variable ConnectionStrings__DefaultConnection). Sin ella no se registra el acceso a datos.");

        if (portalBusinessId == Guid.Empty)
            errors.Add("Portal:BusinessId falta o es vacío (variable Portal__BusinessId). El portal no mostraría ninguna empresa.");

        if (!wasabiConfigured)
            errors.Add("Wasabi falta o está incompleto (Wasabi__AccessKey, SecretKey, Bucket y ServiceUrl). Sin el almacenamiento de imágenes la API no arranca: /media y las subidas dependen de él.");

        return errors;
    }
}
