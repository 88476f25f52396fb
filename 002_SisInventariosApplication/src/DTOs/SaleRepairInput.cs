/*
 * Immutable positional record carrying one line's price reference, free-text detail and decimal
 * amount.
 */
using System;

namespace SisInventarios.Application.DTOs;

public record SaleRepairInput(
    Guid ProductStatusPriceId,
    string Detail,
    decimal Amount);
