/*
 * Wraps a read-only list of integer counts in one record.
 */
namespace RenriLia.Plus.Contracts.ActivityLogs;

public sealed record ActivityLogMonthCountsDto(IReadOnlyList<int> Counts);
