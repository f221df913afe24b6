/*
 * Tests the StatsMath helpers behind the stats board: comparison windows, monthly totals built
 * from day summaries, and the choice between month and day charting. It also covers pairing of
 * hour series, percentage variation, and splitting shares into the largest named entries plus an
 * Other bucket.
 */
using System.Globalization;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects.Api.Universal.Payloads;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class StatsMathTests
{
    [Fact]
    public void MonthComparesWithTheSameMonthLastYearClampedToItsLength()
    {
        // A range within February 2024 compares with all of February 2023, with the end clamped to
        // the 28th because 2023 is not a leap year.
        var window = StatsMath.ComparisonWindow(StatsPeriodUnit.Month, new DateTime(2024, 2, 10), new DateTime(2024, 2, 29));

        Assert.Equal((new DateTime(2023, 2, 1), new DateTime(2023, 2, 28)), window);
    }

    [Fact]
    public void FreeRangeComparesWithThePrecedingDaysOrNothing()
    {
        var begin = new DateTime(2025, 6, 1);
        var end = new DateTime(2025, 6, 7);

        // The seven days from 1 to 7 June compared with the previous period give the seven days
        // just before them, 25 to 31 May.
        Assert.Equal((new DateTime(2025, 5, 25), new DateTime(2025, 5, 31)),
            StatsMath.ComparisonWindow(StatsPeriodUnit.Range, begin, end, StatsComparison.Previous));
        // Without a comparison choice a free range has no window, and a reversed range gives none
        // either.
        Assert.Null(StatsMath.ComparisonWindow(StatsPeriodUnit.Range, begin, end));
        Assert.Null(StatsMath.ComparisonWindow(StatsPeriodUnit.Range, end, begin, StatsComparison.Previous));
    }

    [Fact]
    public void DaysAddUpByMonthAndLongPeriodsSwitchToMonths()
    {
        DaySummary[] days =
        [
            new() { Date = new DateTime(2025, 1, 30), Ttc = 10m, Ht = 8m, Vat = 2m, Tickets = 1, Guests = 2 },
            new() { Date = new DateTime(2025, 2, 1), Ttc = 5m, Ht = 4m, Vat = 1m, Tickets = 1, Guests = 1 },
            new() { Date = new DateTime(2025, 1, 31), Ttc = 20m, Ht = 16m, Vat = 4m, Tickets = 3, Guests = 3 },
        ];

        // Days are grouped by month regardless of input order. January adds 10 + 20 = 30 taxed, 8
        // + 16 = 24 untaxed, 6 VAT, 4 tickets and 5 guests.
        var rows = StatsMath.MonthRows(days);
        var points = StatsMath.DayPoints(days, monthly: true, CultureInfo.InvariantCulture);

        Assert.Equal([new StatsMath.MonthRow(new DateTime(2025, 1, 1), 24m, 6m, 30m, 4, 5),
            new StatsMath.MonthRow(new DateTime(2025, 2, 1), 4m, 1m, 5m, 1, 1)], rows);
        // With monthly set, the chart has one point per month: 30 for January and 5 for February.
        Assert.Equal([30m, 5m], points.Select(p => p.Value));
        // With the first flag false, the switch to months falls between a range ending on 3 March
        // and one ending on 4 March, both starting 1 January.
        Assert.False(StatsMath.UsesMonths(false, new DateTime(2025, 1, 1), new DateTime(2025, 3, 3)));
        Assert.True(StatsMath.UsesMonths(false, new DateTime(2025, 1, 1), new DateTime(2025, 3, 4)));
    }

    [Fact]
    public void HourSeriesShareTheHoursSoldInEitherPeriod()
    {
        HourSummary[] current = [new() { Hour = 12, Ttc = 30m, Count = 2 }, new() { Hour = 3, Ttc = 0m, Count = 0 }];
        HourSummary[] previous = [new() { Hour = 19, Ttc = 8m, Count = 1 }];

        // Hours come from both periods, and only hours with sales are kept. Hour 3 at zero is
        // dropped, and each series gets 0 for an hour sold only in the other period.
        var (period, comparison) = StatsMath.HourPairs(current, previous);

        Assert.Equal(["12 h", "19 h"], period.Select(p => p.Label));
        Assert.Equal([30m, 0m], period.Select(p => p.Value));
        Assert.Equal([0m, 8m], comparison.Select(p => p.Value));
        // Without a previous period, the comparison series is null.
        Assert.Null(StatsMath.HourPairs(current, null).Comparison);
    }

    [Fact]
    public void VariationIsUndefinedAgainstZero()
    {
        // Variation is a percentage of the reference's magnitude: (50 - 100) / 100 = -50% and (100
        // - (-100)) / 100 = 200%. A zero reference gives null.
        Assert.Equal(-50m, StatsMath.Variation(50m, 100m));
        Assert.Equal(200m, StatsMath.Variation(100m, -100m));
        Assert.Null(StatsMath.Variation(10m, 0m));
    }

    [Fact]
    public void SplitNamesTheLargestSharesAndSumsTheRest()
    {
        var current = new Dictionary<string, decimal> { ["A"] = 60m, ["B"] = 30m, ["C"] = 5m, ["D"] = 4m, ["E"] = 3m, ["F"] = 2m, ["G"] = 1m, ["R"] = -7m };
        var previous = new Dictionary<string, decimal> { ["A"] = 50m, ["G"] = 4m };
        WindowSummary now = new(), before = new();
        var windows = new StatsBoardWindows(now, before, null);

        // The selector hands the current window its own dictionary and the other window the
        // previous one. The detail function returns null for every entry.
        var figures = windows.Split(w => ReferenceEquals(w, now) ? current : previous, "Other", (_, _) => null);

        // The six largest positive shares are named. G's 1 goes into Other, whose previous value
        // is G's 4, and the negative R comes after Other. LastYear stays null because the third
        // window is null.
        Assert.Equal(["A", "B", "C", "D", "E", "F", "Other", "R"], figures.Select(f => f.Label));
        Assert.Equal(1m, figures[6].Value);
        Assert.Equal(4m, figures[6].Previous);
        Assert.Null(figures[0].LastYear);
        Assert.Equal("N/A", figures[7].Detail);
    }
}
