/*
 * Drives StatsSource with a fake snapshot reader. It checks when a compared period is shown, which
 * day counts as the last closed day, and what happens when there is no reader.
 */
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class StatsSourceReadTests
{
    /// <summary>A snapshot reader holding the given months, answering each window asked with every day in it.</summary>
    private sealed class Reader(params MonthSummaryLine[] months) : IStatsSnapshotReader
    {
        public Task<List<MonthSummaryLine>> InventoryAsync(CancellationToken cancellationToken = default) => Task.FromResult(months.ToList());

        public Task<MonthSummariesResult> WindowsAsync(MonthSummariesFilter filter, CancellationToken cancellationToken = default) =>
            Task.FromResult(new MonthSummariesResult
            {
                Windows = filter.Windows.Select(window => new WindowSummary
                {
                    BeginDate = window.BeginDate,
                    EndDate = window.EndDate,
                    Days = Enumerable.Range(0, (window.EndDate - window.BeginDate).Days + 1)
                        .Select(day => new DaySummary { Date = window.BeginDate.AddDays(day), Ttc = 10m }).ToList(),
                }).ToList(),
            });
    }

    /// <summary>
    /// Builds a month line marked present, at version 2, and computed through the given date.
    /// </summary>
    private static MonthSummaryLine Month(string month, DateTime through) =>
        new() { Month = month, Present = true, Version = 2, Through = through, ComputedAt = through };

    /// <summary>
    /// Compares a free range with the period just before it; both sources below use this option.
    /// </summary>
    private static readonly StatsLoadOptions S_ComparedWithPrevious = new(ComparisonUnit: StatsPeriodUnit.Range, ComparisonChoice: StatsComparison.Previous);

    [Fact]
    public async Task ThePreviousPeriodShowsOnlyWhenItsMonthsAreCovered()
    {
        // One source holds May and June, while the other holds only June.
        var covered = new StatsSource([new Reader(Month("2025-05", new DateTime(2025, 5, 31)), Month("2025-06", new DateTime(2025, 6, 30)))], NullLogger<StatsSource>.Instance);
        var uncovered = new StatsSource([new Reader(Month("2025-06", new DateTime(2025, 6, 30)))], NullLogger<StatsSource>.Instance);

        var shown = await covered.LoadAsync(new DateTime(2025, 6, 1), new DateTime(2025, 6, 7), S_ComparedWithPrevious);
        var missing = await uncovered.LoadAsync(new DateTime(2025, 6, 1), new DateTime(2025, 6, 7), S_ComparedWithPrevious);

        Assert.Equal(StatsReadStatus.Ready, shown.Status);
        // The 1 to 7 June range compares with 25 to 31 May, which only the covered source holds.
        // LastClosedDay is the latest Through date, 30 June.
        Assert.Equal(new DateTime(2025, 5, 25), shown.Previous?.BeginDate);
        Assert.Equal(new DateTime(2025, 6, 30), covered.LastClosedDay);
        // Without May, the main window still loads, but the comparison is null and marked Missing.
        Assert.Equal(StatsReadStatus.Ready, missing.Status);
        Assert.Null(missing.Previous);
        Assert.Equal(StatsReadStatus.Missing, missing.PreviousStatus);
    }

    [Fact]
    public async Task NoReaderIsNotConfigured()
    {
        // An empty reader list gives NotConfigured and no window.
        var view = await new StatsSource([], NullLogger<StatsSource>.Instance).LoadAsync(new DateTime(2025, 6, 1), new DateTime(2025, 6, 7));

        Assert.Equal(StatsReadStatus.NotConfigured, view.Status);
        Assert.Null(view.Window);
    }
}
