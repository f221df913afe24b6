/*
 * Carries one logged action, with optional entity, point-of-sale id and details.
 */
namespace RenriLia.Plus.Contracts.ActivityLogs;

public sealed record ActivityLogDto(
    Guid Id,
    string Category,
    string ActionName,
    Guid? EntityId,
    string? PosId,
    DateTime Timestamp,
    string? Details);
