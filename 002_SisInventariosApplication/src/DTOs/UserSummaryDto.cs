/*
 * Sealed record carrying only a user's identifier, full name and username.
 */
using MediatR;

namespace SisInventarios.Application.DTOs;

public sealed record UserSummaryDto(
    Guid Id, string FullName, string Username);
