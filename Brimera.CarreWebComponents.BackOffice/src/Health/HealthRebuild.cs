/*
 * Asks the API to rebuild the health report and classifies the outcome as Done, Refused or
 * Running. A new report is recognised only by its Date differing from previousDate, whether it
 * comes back from the rebuild call itself or from later polls. The token is checked after each API
 * call and also cancels the waits between polls.
 */
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Health;

/// <summary>
/// The asynchronous half of the Health rebuild: the rebuild request may be refused with a 409 reason,
/// otherwise the report is polled until a new report (date change) shows, until a bound.
/// </summary>
public sealed record HealthRebuildResult(HealthRebuildState State, HealthReport? Report, string? Reason);

public static class HealthRebuild
{
    public static async Task<HealthRebuildResult> RunAsync(
        HealthApiService api,
        DateTime? previousDate,
        TimeSpan pollInterval,
        int maxPolls,
        CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        var start = await api.RebuildReportAsync();
        cancellationToken.ThrowIfCancellationRequested();

        // A report with an unchanged date is still the old one, so the code falls through to
        // polling instead of returning it.
        if (start is { IsSuccess: true, Data: { } accepted } && accepted.Date != previousDate)
        {
            return new HealthRebuildResult(HealthRebuildState.Done, accepted, null);
        }

        // Only a failure that carries a 409 reason counts as a refusal; any other failure still
        // goes on to polling.
        if (!start.IsSuccess
            && ApiResponseStatusCodes.GetReason(start.ErrorMessage, "409") is { } reason)
        {
            return new HealthRebuildResult(HealthRebuildState.Refused, null, reason);
        }

        // With maxPolls of 0 or less, no poll runs and the result is Running. With a 2 s interval
        // and 5 polls, it waits at least 10 s.
        for (var poll = 0; poll < maxPolls; poll++)
        {
            await Task.Delay(pollInterval, cancellationToken);
            var polled = await api.GetReportAsync();
            cancellationToken.ThrowIfCancellationRequested();
            if (polled is { IsSuccess: true, Data: { } report } && report.Date != previousDate)
            {
                return new HealthRebuildResult(HealthRebuildState.Done, report, null);
            }
        }

        // Running means no new report was seen within the bound, not that the rebuild failed.
        return new HealthRebuildResult(HealthRebuildState.Running, null, null);
    }
}
