using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

// Read-only access to the stats snapshot.
public interface IStatsSnapshotReader
{
    /// <summary>
    /// Lists the month summary lines the snapshot holds.
    /// </summary>
    Task<List<MonthSummaryLine>> InventoryAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Reads month summaries matching the filter; the cancellation token defaults to none.
    /// </summary>
    Task<MonthSummariesResult> WindowsAsync(MonthSummariesFilter filter, CancellationToken cancellationToken = default);

    // Optional warm-up of a date window before reads — no-op by default.
    Task RebuildAsync(DateWindow window, CancellationToken cancellationToken = default) => Task.CompletedTask;

    // Key of the source that answered.
    string SourceKey => "Plus";

    // TRUE when the source computes on demand.
    bool ComputesOnDemand => false;

    // Non-null once a failure forced a switch to the fallback.
    string? FallbackReason => null;

    // Switch to the fallback after [reason] — true on success, false when there is none.
    bool TrySwitchToFallback(string reason) => false;
}

// No stats source can answer.
public sealed class StatsSourcesUnavailableException : InvalidOperationException
{
}

// No stats source is configured yet.
public sealed class StatsReaderNotConfiguredException : InvalidOperationException
{
}
