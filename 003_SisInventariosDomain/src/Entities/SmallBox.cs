/*
 * Tracks a cash balance (Amount) for one branch office. A new box is built with Create and a
 * stored one with Reconstitute, and the balance changes only through Update.
 */
namespace SisInventarios.Domain.Entities;

public sealed class SmallBox
{
    public Guid Id { get; private set; }
    public Guid BranchOfficeId { get; private set; }
    public decimal Amount { get; private set; }
    public DateTime CreateDate { get; private set; }
    public DateTime UpdateDate { get; private set; }

    private SmallBox() { }

    /// <summary>
    /// Missing stored dates are replaced with the current local time, so a row with a null
    /// CreateDate appears to have been created at the moment it was loaded.
    /// </summary>
    public static SmallBox Reconstitute(
        Guid id, Guid branchOfficeId, decimal amount,
        DateTime? createDate, DateTime? updateDate)
        => new()
        {
            Id = id,
            BranchOfficeId = branchOfficeId,
            Amount = amount,
            CreateDate = createDate ?? DateTime.Now,
            UpdateDate = updateDate ?? DateTime.Now
        };

    public static SmallBox Create(Guid branchOfficeId, decimal initialBalance)
        => new()
        {
            Id = Guid.NewGuid(),
            BranchOfficeId = branchOfficeId,
            Amount = initialBalance,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now
        };

    /// <summary>
    /// Replaces the balance outright rather than adding to it. There is no sign or range check, so
    /// a negative amount is accepted.
    /// </summary>
    public void Update(decimal newAmount)
    {
        Amount = newAmount;
        UpdateDate = DateTime.Now;
    }
}
