// TEMP(wave3-i11): replaced by the issue-10 SaleRepository at merge
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class SaleRepository : ISaleRepository
{
    private readonly AppDbContext _context;
    public SaleRepository(AppDbContext context) { _context = context; }

    public Task<IReadOnlyList<AvailableProductDto>> GetAvailableProductsAsync(Guid branchOfficeId, CancellationToken ct = default) => throw new NotImplementedException();
    public Task<IReadOnlyList<AvailableProductDto>> GetAllBranchProductsAsync(Guid branchOfficeId, CancellationToken ct = default) => throw new NotImplementedException();
    public Task<Guid?> GetRepairProductIdAsync(CancellationToken ct = default) => throw new NotImplementedException();
    public Task<IReadOnlyList<TodaySaleDto>> GetTodaySalesAsync(Guid branchOfficeId, CancellationToken ct = default) => throw new NotImplementedException();
    public Task RegisterSaleAsync(Guid branchOfficeId, Guid userId, string? customerName, string? phone, string? billNumber, string? guideNumber,
        string? observation, decimal total, IReadOnlyList<SaleLineInput> lines, IReadOnlyList<SalePaymentInput> payments,
        SaleChangeInput change, SaleRepairInput repair, Guid? requestId, CancellationToken ct = default) => throw new NotImplementedException();
    public Task CancelSaleAsync(Guid billId, Guid userId, CancellationToken ct = default) => throw new NotImplementedException();
}
