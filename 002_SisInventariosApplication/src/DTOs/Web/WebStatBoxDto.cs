/*
 * Pairs a value, held as text, with its display label.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebStatBoxDto(
    string Value,
    string Label);
