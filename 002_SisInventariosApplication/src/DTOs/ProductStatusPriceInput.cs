/*
 * Input counterpart of ProductStatusPriceDto with the same price values, but without Id or
 * ProductStatusName.
 */
namespace SisInventarios.Application.DTOs;

public record ProductStatusPriceInput(
    Guid ProductStatusId,
    decimal Price,
    decimal MinimunPrice
);
