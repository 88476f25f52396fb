/*
 * Read-only access to the history entries of one small box, by its id.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface ISmallBoxHistoryReader
{
    Task<IReadOnlyList<SmallBoxHistoryItemDto>> GetHistoryAsync(Guid smallBoxId, CancellationToken ct = default);
}
