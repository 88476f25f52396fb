/*
 * Reads and maintains a business's payment types together with their quota rows. The listing nests
 * each type's active quotas. Edits replace the whole quota set through AddQuotas, and deletion
 * only clears the type's State; each write ends in one SaveChangesAsync.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class PaymentMethodRepository : IPaymentMethodRepository
{
    private readonly AppDbContext _context;
    public PaymentMethodRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<PaymentMethodDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
    {
        // Only types whose State is true are listed, and a null Quotas or IsEfectivo reads as
        // false. Quotas are limited to active ones and sorted by Amount ascending, with a null
        // Amount or Interest read as 0.
        return (await _context.TypePayments.AsNoTracking()
            .Where(t => t.IdBussines == businessId && t.State == true)
            .OrderBy(t => t.Name)
            .Select(t => new PaymentMethodDto(
                t.IdTypePayment, t.Name ?? string.Empty, t.Description ?? string.Empty,
                t.Quotas ?? false, t.IsEfectivo ?? false, t.CreateDate,
                t.PaymentQuota.Where(q => q.State == true).OrderBy(q => q.Amount)
                    .Select(q => new PaymentQuotaDto(q.IdPaymentQuota, q.Amount ?? 0, q.Interest ?? 0))
                    .ToList()))
            .ToListAsync(ct)).AsReadOnly();
    }

    /// <summary>
    /// Only active types of the business count; excludeId skips the type being edited.
    /// </summary>
    public Task<bool> NameExistsAsync(string name, Guid businessId, Guid? excludeId = null, CancellationToken ct = default)
        => _context.TypePayments.AsNoTracking().AnyAsync(t =>
            t.Name == name && t.IdBussines == businessId && t.State == true &&
            (excludeId == null || t.IdTypePayment != excludeId.Value), ct);

    public async Task CreateAsync(Guid businessId, string name, string? description, bool hasQuotas, bool isEfectivo,
        IReadOnlyList<PaymentQuotaInput> quotas, CancellationToken ct = default)
    {
        var t = new TypePayment
        {
            IdTypePayment = Guid.NewGuid(),
            IdBussines = businessId,
            Name = name,
            Description = description,
            Quotas = hasQuotas,
            IsEfectivo = isEfectivo,
            CreateDate = DateTime.Now,
            State = true
        };
        _context.TypePayments.Add(t);
        // Quotas are added from the list whatever hasQuotas says; an empty list adds none.
        AddQuotas(t.IdTypePayment, quotas);
        await _context.SaveChangesAsync(ct);
    }

    // Las cuotas se reemplazan por las que manda el formulario.
    public async Task UpdateAsync(Guid id, string name, string? description, bool hasQuotas, bool isEfectivo,
        IReadOnlyList<PaymentQuotaInput> quotas, CancellationToken ct = default)
    {
        // Include loads every quota of the type, active or not, so RemoveRange below deletes all
        // of them before the new set is added.
        var t = await _context.TypePayments.Include(x => x.PaymentQuota)
            .FirstOrDefaultAsync(x => x.IdTypePayment == id, ct);
        if (t is null) return;

        t.Name = name;
        t.Description = description;
        t.Quotas = hasQuotas;
        t.IsEfectivo = isEfectivo;
        t.UpdateDate = DateTime.Now;
        _context.PaymentQuota.RemoveRange(t.PaymentQuota);
        AddQuotas(id, quotas);
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var t = await _context.TypePayments.FirstOrDefaultAsync(x => x.IdTypePayment == id, ct);
        if (t is null) return;
        // Soft delete: the type's quota rows are left as they are.
        t.State = false;
        t.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    private void AddQuotas(Guid typePaymentId, IReadOnlyList<PaymentQuotaInput> quotas)
    {
        // Each quota gets a new id and starts active; the ids of replaced rows are not reused.
        foreach (var q in quotas)
            _context.PaymentQuota.Add(new PaymentQuotum
            {
                IdPaymentQuota = Guid.NewGuid(),
                IdTypePayment = typePaymentId,
                Amount = q.Amount,
                Interest = q.Interest,
                CreateDate = DateTime.Now,
                State = true
            });
    }
}
