using Microsoft.EntityFrameworkCore;
using SisInventarios.Domain.Interfaces.Repositories;
using SisInventarios.Infrastructure.Data.Entities;
using DomainBranchOffice = SisInventarios.Domain.Entities.BranchOffice;
using BranchOfficeRow = SisInventarios.Infrastructure.Data.Entities.BranchOffice;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class BranchOfficeRepository : IBranchOfficeRepository
{
    private readonly AppDbContext _context;
    public BranchOfficeRepository(AppDbContext context) { _context = context; }

    // Sin las sucursales de empresas desactivadas.
    public async Task<IReadOnlyList<DomainBranchOffice>> GetAllAsync(CancellationToken ct = default)
        => (await _context.BranchOffices.AsNoTracking().Where(b => b.IdBussinesNavigation.State != false)
                .OrderBy(b => b.Name).ToListAsync(ct))
            .Select(ToDomain).ToList().AsReadOnly();

    /// <summary>
    /// Unlike GetAllAsync, this does not check whether the business is active; neither method
    /// filters out branches whose own State is false.
    /// </summary>
    public async Task<IReadOnlyList<DomainBranchOffice>> GetByBusinessIdAsync(Guid businessId, CancellationToken ct = default)
        => (await _context.BranchOffices.AsNoTracking().Where(b => b.IdBussines == businessId)
                .OrderBy(b => b.Name).ToListAsync(ct))
            .Select(ToDomain).ToList().AsReadOnly();

    public async Task<DomainBranchOffice?> GetByIdAsync(Guid id, CancellationToken ct = default)
        => await _context.BranchOffices.AsNoTracking().FirstOrDefaultAsync(b => b.IdBranchOffice == id, ct) is { } b
            ? ToDomain(b) : null;

    /// <summary>
    /// Only adds the row to the change tracker; nothing reaches the database until SaveChanges runs
    /// on the same scoped context, for example through IUnitOfWork.
    /// </summary>
    public Task AddAsync(DomainBranchOffice branchOffice, CancellationToken ct = default)
    {
        // Id and business are set only here. Copy never writes IdBussines, so UpdateAsync cannot
        // move a branch to another business.
        var row = new BranchOfficeRow { IdBranchOffice = branchOffice.Id, IdBussines = branchOffice.BusinessId };
        Copy(branchOffice, row);
        _context.BranchOffices.Add(row);
        return Task.CompletedTask;
    }

    public async Task UpdateAsync(DomainBranchOffice branchOffice, CancellationToken ct = default)
    {
        // The row is loaded tracked so that Copy's changes are saved later; an unknown id is
        // ignored silently.
        var row = await _context.BranchOffices.FirstOrDefaultAsync(b => b.IdBranchOffice == branchOffice.Id, ct);
        if (row is not null) Copy(branchOffice, row);
    }

    public async Task DeactivateAsync(Guid id, CancellationToken ct = default)
    {
        var row = await _context.BranchOffices.FirstOrDefaultAsync(b => b.IdBranchOffice == id, ct);
        if (row is null) return;
        row.State = false;
        row.UpdateDate = DateTime.Now;
    }

    public async Task<IReadOnlyList<Guid>> GetAssignedUserIdsAsync(Guid branchOfficeId, CancellationToken ct = default)
        => await _context.BranchOfficeUsers.AsNoTracking()
            .Where(u => u.IdBranchOffice == branchOfficeId && u.State != false)
            .Select(u => u.IdUser)
            .ToListAsync(ct);

    // Deja asignados exactamente los usuarios indicados (quita los demás, reactiva o agrega los que faltan).
    public async Task ReplaceUsersAsync(Guid branchOfficeId, IReadOnlyList<Guid> userIds, CancellationToken ct = default)
    {
        // Loads active and inactive assignments alike, so a former user is reactivated instead of
        // getting a second row. Example: rows A (active) and B (inactive) with userIds [B, C]
        // delete A, reactivate B and add C.
        var rows = await _context.BranchOfficeUsers.Where(u => u.IdBranchOffice == branchOfficeId).ToListAsync(ct);
        // Unlisted assignments are physically deleted here, unlike DeactivateAllUsersAsync, which
        // keeps the rows and sets State to false.
        _context.BranchOfficeUsers.RemoveRange(rows.Where(r => !userIds.Contains(r.IdUser)));
        // Distinct stops a repeated id in the input from adding two rows for the same user.
        foreach (var userId in userIds.Distinct())
        {
            var row = rows.FirstOrDefault(r => r.IdUser == userId);
            if (row is null)
                _context.BranchOfficeUsers.Add(new BranchOfficeUser
                {
                    IdBranchOfficeUser = Guid.NewGuid(), IdBranchOffice = branchOfficeId, IdUser = userId,
                    State = true, CreateDate = DateTime.Now
                });
            else if (row.State == false)
            {
                row.State = true;
                row.UpdateDate = DateTime.Now;
            }
        }
    }

    public async Task DeactivateAllUsersAsync(Guid branchOfficeId, CancellationToken ct = default)
    {
        var rows = await _context.BranchOfficeUsers
            .Where(u => u.IdBranchOffice == branchOfficeId && u.State != false).ToListAsync(ct);
        foreach (var row in rows)
        {
            row.State = false;
            row.UpdateDate = DateTime.Now;
        }
    }

    /// <summary>
    /// Counts only active assignments; a branch with none has no key in the result, and a missing
    /// key means zero.
    /// </summary>
    public async Task<IReadOnlyDictionary<Guid, int>> GetUserCountsByBranchAsync(CancellationToken ct = default)
        => await _context.BranchOfficeUsers.AsNoTracking()
            .Where(u => u.State != false)
            .GroupBy(u => u.IdBranchOffice)
            .Select(g => new { g.Key, Count = g.Count() })
            .ToDictionaryAsync(g => g.Key, g => g.Count, ct);

    public async Task<IReadOnlyList<(Guid Id, string PathBase, string? AltText, bool IsMain, int SortOrder)>> GetMediaAsync(Guid branchId, CancellationToken ct = default)
        => (await _context.BranchOfficeMedia.AsNoTracking()
                .Where(m => m.IdBranchOffice == branchId)
                .OrderBy(m => m.SortOrder)
                .ToListAsync(ct))
            .Select(m => (m.IdBranchOfficeMedia, m.MediaPathBase, m.AltText, m.IsMain, m.SortOrder))
            .ToList().AsReadOnly();

    // La primera imagen de la sucursal queda como principal; las demás van al final del orden.
    public async Task<Guid> AddMediaAsync(Guid branchId, string pathBase, string? altText, CancellationToken ct = default)
    {
        // Only the sort orders are loaded. Example: existing orders [0, 1, 4] give the new image
        // SortOrder 5 and IsMain false; a branch with no images gives it 0 and makes it the main
        // image.
        var existing = await _context.BranchOfficeMedia.Where(m => m.IdBranchOffice == branchId)
            .Select(m => m.SortOrder).ToListAsync(ct);
        var media = new BranchOfficeMedia
        {
            IdBranchOfficeMedia = Guid.NewGuid(), IdBranchOffice = branchId, MediaPathBase = pathBase,
            AltText = altText, IsMain = existing.Count == 0,
            SortOrder = existing.Count == 0 ? 0 : existing.Max() + 1, CreateDate = DateTime.Now
        };
        _context.BranchOfficeMedia.Add(media);
        await _context.SaveChangesAsync(ct);
        return media.IdBranchOfficeMedia;
    }

    /// <summary>
    /// Returns the stored path so the caller can remove the file, or null when the id is unknown.
    /// Removing the main image does not mark another one as main.
    /// </summary>
    public async Task<string?> DeleteMediaAsync(Guid mediaId, CancellationToken ct = default)
    {
        var media = await _context.BranchOfficeMedia.FirstOrDefaultAsync(m => m.IdBranchOfficeMedia == mediaId, ct);
        if (media is null) return null;
        _context.BranchOfficeMedia.Remove(media);
        await _context.SaveChangesAsync(ct);
        return media.MediaPathBase;
    }

    public async Task SetMainMediaAsync(Guid mediaId, CancellationToken ct = default)
    {
        var media = await _context.BranchOfficeMedia.FirstOrDefaultAsync(m => m.IdBranchOfficeMedia == mediaId, ct);
        if (media is null) return;
        // Every image of the same branch is rewritten, so exactly the chosen one ends with IsMain
        // true and all of them get a new UpdateDate.
        var siblings = await _context.BranchOfficeMedia.Where(m => m.IdBranchOffice == media.IdBranchOffice).ToListAsync(ct);
        foreach (var m in siblings)
        {
            m.IsMain = m.IdBranchOfficeMedia == mediaId;
            m.UpdateDate = DateTime.Now;
        }
        await _context.SaveChangesAsync(ct);
    }

    public async Task ReorderMediaAsync(Guid branchId, IReadOnlyList<Guid> orderedIds, CancellationToken ct = default)
    {
        var media = await _context.BranchOfficeMedia.Where(m => m.IdBranchOffice == branchId).ToListAsync(ct);
        // SortOrder is the position in orderedIds, skipped ids included: [x, unknown, y] gives x 0
        // and y 2. Images of the branch missing from the list keep their old SortOrder.
        for (var i = 0; i < orderedIds.Count; i++)
        {
            var m = media.FirstOrDefault(x => x.IdBranchOfficeMedia == orderedIds[i]);
            if (m is null) continue;
            m.SortOrder = i;
            m.UpdateDate = DateTime.Now;
        }
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Also copies CreateDate and UpdateDate from the domain object, so the stored creation date is
    /// whatever the caller passes, on updates too.
    /// </summary>
    private static void Copy(DomainBranchOffice b, BranchOfficeRow row)
    {
        row.Name = b.Name;
        row.Address = b.Address;
        row.Phone = b.Phone;
        row.IdDepartment = b.IdDepartment;
        row.Hours = b.Hours;
        row.Latitude = b.Latitude;
        row.Longitude = b.Longitude;
        row.WhatsappNumber = b.WhatsappNumber;
        row.State = b.IsActive;
        row.CreateDate = b.CreateDate;
        row.UpdateDate = b.UpdateDate;
    }

    /// <summary>
    /// A null State becomes IsActive true, matching the State != false filters above.
    /// </summary>
    private static DomainBranchOffice ToDomain(BranchOfficeRow b)
        => DomainBranchOffice.Reconstitute(b.IdBranchOffice, b.IdBussines, b.Name, b.Address, b.Phone, b.IdDepartment,
            b.Hours, b.Latitude, b.Longitude, b.WhatsappNumber, b.State != false, b.CreateDate, b.UpdateDate);
}
