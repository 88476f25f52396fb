/*
 * Immutable record that carries one inventory movement for display, with branch, product,
 * category, status and operator given as names rather than ids.
 */
namespace SisInventarios.Application.DTOs;

/// <summary>
/// Before, Amount and After hold the stock figures of the movement; CreateDate may be null.
/// </summary>
public record MovementHistoryDto(
    Guid       Id,
    string     BranchOfficeName,
    DateTime?  CreateDate,
    string     ProductCode,
    string     ProductName,
    string     ProductDescription,
    string     CategoryName,
    string     StatusName,
    int        Before,
    string     MovementType,
    int        Amount,
    int        After,
    string     OperatorName
);
