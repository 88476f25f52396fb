/*
 * Immutable history entry record; CreateDate is nullable, so an entry may carry no date.
 */
using System;

namespace SisInventarios.Application.DTOs;

public sealed record SmallBoxHistoryItemDto(
    string TypeDescription,
    string TypeSign,
    decimal Amount,
    string Detail,
    DateTime? CreateDate);
