/*
 * Immutable record holding one product specification row: label, value, group, order.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebProductSpecDto(Guid Id, string? Label, string? Value, string? GroupName, int SortOrder);
