/*
 * Declares the activity-log reads: logs for a whole year, logs for one month of a year, and a list
 * of integer counts for a year.
 */
using System.Net.Http.Json;
using RenriLia.Plus.Contracts.ActivityLogs;

namespace RenriLia.Plus.ApiClient;

public interface IActivityLogsApiService
{
	Task<IReadOnlyList<ActivityLogDto>> GetLogsAsync(int year, CancellationToken cancellationToken = default);
	Task<IReadOnlyList<ActivityLogDto>> GetLogsAsync(int year, int month, CancellationToken cancellationToken = default);
	Task<IReadOnlyList<int>> GetMonthCountsAsync(int year, CancellationToken cancellationToken = default);
}
