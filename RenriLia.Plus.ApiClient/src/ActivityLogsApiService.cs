/*
 * Fetches a tenant's activity logs for a year or for one month of it, and per-month log counts for
 * a year, using HTTP GET. Each call builds its request through the shared request context and
 * sends it with the injected HttpClient. It then passes the response to
 * RenriLiaPlusApiResponseReader, which throws on a failing status and otherwise deserializes the
 * wrapper DTO, from which only the list is returned.
 */
#nullable enable
namespace RenriLia.Plus.ApiClient;

public sealed class ActivityLogsApiService : IActivityLogsApiService
{
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public ActivityLogsApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public async Task<IReadOnlyList<RenriLia.Plus.Contracts.ActivityLogs.ActivityLogDto>> GetLogsAsync(int year, CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Get, $"api/v1/activitylogs?year={year}");
        using var response = await _Http.SendAsync(request, cancellationToken);
        // The read is awaited inside both using scopes, so the response is still open while its
        // body is deserialized.
        return (await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.ActivityLogs.ActivityLogsResponseDto>(response, cancellationToken)).Logs;
    }

    public async Task<IReadOnlyList<RenriLia.Plus.Contracts.ActivityLogs.ActivityLogDto>> GetLogsAsync(int year, int month, CancellationToken cancellationToken = default)
    {
        // Both integers go into the query unchecked, so any month value reaches the server exactly
        // as given.
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Get, $"api/v1/activitylogs?year={year}&month={month}");
        using var response = await _Http.SendAsync(request, cancellationToken);
        return (await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.ActivityLogs.ActivityLogsResponseDto>(response, cancellationToken)).Logs;
    }

    public async Task<IReadOnlyList<int>> GetMonthCountsAsync(int year, CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Get, $"api/v1/activitylogs/counts?year={year}");
        using var response = await _Http.SendAsync(request, cancellationToken);
        return (await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.ActivityLogs.ActivityLogMonthCountsDto>(response, cancellationToken)).Counts;
    }
}
