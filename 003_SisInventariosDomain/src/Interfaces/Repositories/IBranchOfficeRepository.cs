/*
 * Declares persistence for branch offices plus two side collections: the users assigned to each
 * branch and a per-branch set of media entries carrying main-flag and sort-order data.
 */
namespace SisInventarios.Domain.Interfaces.Repositories;

public interface IBranchOfficeRepository
{
    Task<IReadOnlyList<SisInventarios.Domain.Entities.BranchOffice>> GetAllAsync(CancellationToken ct = default);
    Task<IReadOnlyList<SisInventarios.Domain.Entities.BranchOffice>> GetByBusinessIdAsync(Guid businessId, CancellationToken ct = default);
    Task<SisInventarios.Domain.Entities.BranchOffice?> GetByIdAsync(Guid id, CancellationToken ct = default);
    Task AddAsync(SisInventarios.Domain.Entities.BranchOffice branchOffice, CancellationToken ct = default);
    Task UpdateAsync(SisInventarios.Domain.Entities.BranchOffice branchOffice, CancellationToken ct = default);
    Task DeactivateAsync(Guid id, CancellationToken ct = default);
    Task<IReadOnlyList<Guid>> GetAssignedUserIdsAsync(Guid branchOfficeId, CancellationToken ct = default);
    /// <summary>
    /// Takes a whole list of user ids for one branch, the same shape that GetAssignedUserIdsAsync
    /// returns.
    /// </summary>
    Task ReplaceUsersAsync(Guid branchOfficeId, IReadOnlyList<Guid> userIds, CancellationToken ct = default);
    Task DeactivateAllUsersAsync(Guid branchOfficeId, CancellationToken ct = default);
    /// <summary>
    /// The result is keyed by branch office Guid, with an int count for each key.
    /// </summary>
    Task<IReadOnlyDictionary<Guid, int>> GetUserCountsByBranchAsync(CancellationToken ct = default);
    /// <summary>
    /// Each media tuple carries IsMain and SortOrder, which SetMainMediaAsync and ReorderMediaAsync
    /// operate on.
    /// </summary>
    Task<IReadOnlyList<(Guid Id, string PathBase, string? AltText, bool IsMain, int SortOrder)>> GetMediaAsync(Guid branchId, CancellationToken ct = default);
    Task<Guid> AddMediaAsync(Guid branchId, string pathBase, string? altText, CancellationToken ct = default);
    /// <summary>
    /// Returns a nullable string, so callers must handle null.
    /// </summary>
    Task<string?> DeleteMediaAsync(Guid mediaId, CancellationToken ct = default);
    Task SetMainMediaAsync(Guid mediaId, CancellationToken ct = default);
    /// <summary>
    /// Takes the media ids of one branch as a list in the desired order.
    /// </summary>
    Task ReorderMediaAsync(Guid branchId, IReadOnlyList<Guid> orderedIds, CancellationToken ct = default);
}
