/*
 * Declares combo data access with the same list, name-check, create, update and delete shape as
 * the other catalogue repositories, plus a read of product options for a business.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IComboRepository
{
    Task<IReadOnlyList<ComboDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default);
    Task<IReadOnlyList<ProductStatusPriceOptionDto>> GetProductOptionsAsync(Guid businessId, CancellationToken ct = default);
    Task<bool> NameExistsAsync(string name, Guid businessId, Guid? excludeId = null, CancellationToken ct = default);
    /// <summary>
    /// Only create takes the user id; create and update both pass price, minimunPrice, validDate
    /// and the whole list of combo items together.
    /// </summary>
    Task CreateAsync(Guid userId, Guid businessId, string name, decimal price, decimal minimunPrice, DateTime validDate, IReadOnlyList<ComboItemInput> items, CancellationToken ct = default);
    Task UpdateAsync(Guid id, string name, decimal price, decimal minimunPrice, DateTime validDate, IReadOnlyList<ComboItemInput> items, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
}
