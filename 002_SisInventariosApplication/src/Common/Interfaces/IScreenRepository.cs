namespace SisInventarios.Application.Common.Interfaces;

public interface IScreenRepository
{
    Task<bool> ButtonNameExistsAsync(string buttonName, Guid? excludeId, CancellationToken ct = default);
    Task CreateAsync(string name, string? description, string buttonName, CancellationToken ct = default);
}
