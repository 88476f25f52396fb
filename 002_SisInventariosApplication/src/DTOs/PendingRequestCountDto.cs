/*
 * Immutable record with two request counts: MyRequests and ToAssign.
 */
namespace SisInventarios.Application.DTOs;

public record PendingRequestCountDto(int MyRequests, int ToAssign);
