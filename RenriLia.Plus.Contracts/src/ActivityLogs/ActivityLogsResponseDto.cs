/*
 * Wraps a read-only list of activity log entries in one response.
 */
namespace RenriLia.Plus.Contracts.ActivityLogs;

public sealed record ActivityLogsResponseDto(IReadOnlyList<ActivityLogDto> Logs);
