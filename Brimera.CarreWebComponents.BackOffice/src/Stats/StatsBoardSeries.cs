using Brimera.Objects.Api.Universal.Payloads;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// The board's series, derived from the windows — daily averages, day-of-week, month frame and
/// the rankings — pure and deterministic so the tests cover them.
/// </summary>
public static class StatsBoardSeries
{
    /// <summary>One summary's open days — at least one, or none when absent.</summary>
    public static int? OpenDays(WindowSummary w) =>
        w.BeginDate.Date == w.EndDate.Date ? 1 : w.Total.OpenDays is { } days ? Math.Max(1, days) : null;

    /// <summary>The 24 hours the bar chart covers, in order.</summary>
    public static IReadOnlyList<int> DayHours { get; } = [.. Enumerable.Range(0, 24)];

    /// <summary>
    /// The day's curve by the hour, averaged over the window's open days — the current window
    /// and opposite series — or none without open days.
    /// </summary>
    public static (IReadOnlyList<StatPoint> Current, IReadOnlyList<StatPoint>? LastYear) Hours(WindowSummary current, WindowSummary? lastYear)
    {
        // A single-day window counts as one open day even without a count, so a partial day still
        // shows its hours.
        if (OpenDays(current) is not { } days)
            return ([], null);
        IReadOnlyList<StatPoint> Of(WindowSummary w, int days) =>
            [.. DayHours.Select(hour => new StatPoint(
                $"{hour:00} h",
                Math.Round((decimal)(w.Hours.FirstOrDefault(l => l.Hour == hour)?.Count ?? 0) / days, 1)))];
        // The last-year series is drawn only when that window has open days; otherwise it stays
        // null instead of dividing by zero.
        var opposite = lastYear is not null && OpenDays(lastYear) is { } oppositeDays ? (lastYear, oppositeDays) : ((WindowSummary, int)?)null;
        return (Of(current, days), opposite is { } pair ? Of(pair.Item1, pair.Item2) : null);
    }

    /// <summary>
    /// A partial day's end-of-day estimate: the current amount plus the reference window's,
    /// in HT only when both windows carry it. Null when there is no reference or it is empty.
    /// </summary>
    public static decimal? Forecast(WindowSummary current, WindowSummary? reference, bool ht)
    {
        // An estimate needs a reference window with at least one ticket; otherwise there is
        // nothing to add.
        if (reference?.Total is { Tickets: > 0 })
        {
            if (!ht)
                return current.Total.Ttc + reference.Total.Ttc;
            // HT is summed only when both windows carry it, so HT and TTC are never mixed.
            return StatsBoardWindows.CarriesHt(current) && StatsBoardWindows.CarriesHt(reference)
                ? current.Total.Ht + reference.Total.Ht
                : null;
        }
        return null;
    }

    /// <summary>The week's rows, Monday first.</summary>
    public static IReadOnlyList<DayOfWeek> Week { get; } = [.. Enumerable.Range(1, 7).Select(offset => (DayOfWeek)(offset % 7))];

    /// <summary>
    /// The day-of-week frame for the day's amount — three cuts inside the window. Empty
    /// when the window carries no day-of-week summary; missing TVA keeps days of money as absent.
    /// </summary>
    public static IReadOnlyList<StatPoint> Weekdays(WindowSummary w, bool ht, CultureInfo? culture = null)
    {
        culture ??= CultureInfo.CurrentCulture;
        // Rows are read by position against Week, so exactly seven rows, Monday first, are needed.
        // Any other count yields no frame.
        if (w.Weekdays is not { Count: 7 } rows)
            return [];
        var missing = ht && !StatsBoardWindows.CarriesHt(w);
        return [.. Week.Select((weekday, row) =>
        {
            var line = rows[row];
            // Weekdays with no open days show 0 rather than dividing by zero. Missing HT also
            // shows 0 but is flagged on the point.
            var amount = missing || line.OpenDays == 0
                ? 0m
                : Math.Round((ht ? line.Ht : line.Ttc) / line.OpenDays, 2);
            // Ticket averages round half away from zero: 15 tickets over 2 open days gives 7.5,
            // shown as 8.
            var tickets = line.OpenDays == 0 ? 0 : (int)Math.Round((decimal)line.Tickets / line.OpenDays, MidpointRounding.AwayFromZero);
            return new StatPoint(culture.DateTimeFormat.GetAbbreviatedDayName(weekday), amount, tickets, missing);
        })];
    }

    /// <summary>The week's strongest day. Null when no day is worked.</summary>
    public static (DayOfWeek Day, decimal Value)? Strongest(IReadOnlyList<StatPoint> weekdays) =>
        weekdays.Select((p, i) => (Day: Week[i], p.Value))
            .Where(p => p.Value > 0)
            .OrderByDescending(p => p.Value)
            .Cast<(DayOfWeek Day, decimal Value)?>()
            .FirstOrDefault();

    /// <summary>
    /// The day-of-week × hour grid: the window's average tickets per open day of that
    /// weekday, by cell — the same cut by the hour. Weekdays the window did not open stay void,
    /// so the grid does not compare a closed day against an open one.
    ///
    /// When the window carries no weekday × hour summary the grid is the product of its
    /// day-of-week and hourly frames instead: every cell is then an assumption, and the grid
    /// says as much.
    /// </summary>
    public static StatsHeat WeekHours(WindowSummary current, WindowSummary? lastYear)
    {
        decimal[][] Of(WindowSummary w, IReadOnlyList<WeekdaySummary> weekdays, IReadOnlyList<int> hours) =>
            [.. Week.Select((weekday, row) =>
            {
                var day = weekdays[row];
                // A closed weekday gets a row of zeros the length of the hour list, keeping the
                // grid rectangular.
                if (day.OpenDays == 0)
                    return new decimal[hours.Count];
                if (w.WeekHours?.Count is { Length: 7 } grid)
                    return hours.Select(hour => Math.Round((decimal)grid[row][hour] / day.OpenDays, 1)).ToArray();
                var total = w.Hours.Sum(h => h.Count);
                var tickets = (decimal)day.Tickets / day.OpenDays;
                // Without a weekday × hour summary, each cell spreads the weekday's average
                // tickets over the hourly profile. With 40 tickets a day and 50 of 200 hourly
                // tickets in an hour, the cell is 10.
                return hours.Select(hour => total == 0
                    ? 0m
                    : Math.Round(tickets * (w.Hours.FirstOrDefault(h => h.Hour == hour)?.Count ?? 0) / total, 1)).ToArray();
            })];
        if (current.Weekdays is not { Count: 7 } weekdays)
            return new StatsHeat([], [], null);
        var hours = DayHours;
        return new StatsHeat(
            hours,
            Of(current, weekdays, hours),
            lastYear?.Weekdays is { Count: 7 } oppositeWeekdays ? Of(lastYear, oppositeWeekdays, hours) : null,
            Estimated: current.WeekHours is null);
    }

    /// <summary>
    /// The inventory's chart in full: every month between the period's shop month and eleven
    /// months back (twelve) — or, for a financial year or a range, from the window's opening
    /// month on — each paired with the opposite month a calendar year earlier. The frame is a
    /// display invention; months the counting software never closed come out as empty bars.
    /// </summary>
    public static IReadOnlyList<DateTime> MonthsOf(StatsPeriod period)
    {
        var end = new DateTime(period.End.Year, period.End.Month, 1);
        var start = period.Kind is StatsPeriodKind.FinancialYear or StatsPeriodKind.Range
            ? new DateTime(period.Begin.Year, period.Begin.Month, 1)
            : end.AddMonths(-11);
        var months = new List<DateTime>();
        // The end month is included. The loop compares first-of-month dates, so the day of the
        // period never matters.
        for (var m = start; m <= end; m = m.AddMonths(1))
            months.Add(m);
        return months;
    }

    /// <summary>
    /// The inventory's bars — one per month of <paramref name="months"/>, the current series
    /// and the opposite beneath it, gaps at zero as the frame. In HT mode every month is HT
    /// or gapped — a bar is never left carrying the other amount.
    /// </summary>
    public static (IReadOnlyList<StatPoint> Current, IReadOnlyList<StatPoint> LastYear) Months(
        IReadOnlyList<MonthSummaryLine> inventory, IReadOnlyList<DateTime> months, bool ht, CultureInfo? culture = null)
    {
        culture ??= CultureInfo.CurrentCulture;
        // The year is shown only when the chart runs past twelve months, on the first bar and on
        // each January.
        string Marker(int i) => Label(months[i], culture, withYear: months.Count > 12 && (i == 0 || months[i].Month == 1));
        StatPoint Point(int i, DateTime month)
        {
            var line = LineOf(inventory, month);
            // A month with no inventory line is a plain zero bar. A present line without HT in HT
            // mode becomes a gap instead of showing TTC.
            return line is null
                ? new StatPoint(Marker(i), 0, 0)
                : line.Present && ht && line.Ht is null
                    ? new StatPoint(Marker(i), 0, 0, Missing: true)
                    : new StatPoint(Marker(i), ht ? line.Ht ?? 0 : line.Ttc, 0);
        }
        return (
            [.. months.Select((m, i) => Point(i, m))],
            [.. months.Select((m, i) => Point(i, m.AddYears(-1)))]);
    }

    /// <summary>Whether the inventory's Ht column reaches one of the bars — controls the HT switch.</summary>
    public static bool MonthsCarryHt(IReadOnlyList<MonthSummaryLine> inventory, IReadOnlyList<DateTime> months) =>
        months.Concat(months.Select(m => m.AddYears(-1))).Select(m => LineOf(inventory, m)).Any(line => line is not null && line.Present && line.Ht is not null);

    /// <summary>The inventory line for a month — "yyyy-MM", the board frame's own grid.</summary>
    static MonthSummaryLine? LineOf(IReadOnlyList<MonthSummaryLine> inventory, DateTime month) =>
        inventory.FirstOrDefault(line => line.Month == month.ToString("yyyy-MM", CultureInfo.InvariantCulture));

    /// <summary>A month's marker and headline — the locale's short name, the year when the chart spans two.</summary>
    public static string Label(DateTime month, CultureInfo culture, bool withYear) =>
        month.ToString(withYear ? "MMM yy" : "MMM", culture);

    /// <summary>The amount a window sold for one product — zero when absent.</summary>
    public static decimal Sold(WindowSummary w, string key) => w.Products.Where(p => p.Key() == key).Sum(p => p.Ttc);

    /// <summary>The units a window moved of one product — zero when absent.</summary>
    public static double SoldQty(WindowSummary w, string key) => w.Products.Where(p => p.Key() == key).Sum(p => p.Qty);

    /// <summary>The HT a window earned of one product — gone when the summary carries no HT.</summary>
    public static decimal? SoldHt(WindowSummary w, string key)
    {
        var lines = w.Products.Where(p => p.Key() == key).ToList();
        // Any line without HT nulls the result. A key with no lines sums to 0, not null.
        return lines.Any(p => p.Ht is null) ? null : lines.Sum(p => p.Ht!.Value);
    }

    /// <summary>
    /// The window's customer-facing top products by amount TTC — or by amount HT when
    /// <paramref name="ht"/> asks for it and the summary carries the HT to rank by.
    /// </summary>
    public static IReadOnlyList<ProductSummary> Top(WindowSummary w, int take, bool ht = false)
    {
        var byHt = RanksByHt(w, ht);
        return
        [
            .. w.Products
                .GroupBy(p => p.Key())
                .Select(g => (Row: g.First(), Amount: byHt ? g.Sum(p => p.Ht ?? 0) : g.Sum(p => p.Ttc)))
                .Where(p => p.Amount > 0)
                .OrderByDescending(p => p.Amount)
                .Take(take)
                .Select(p => p.Row),
        ];
    }

    /// <summary>Whether a window's rankings by amount run in HT.</summary>
    static bool RanksByHt(WindowSummary w, bool ht) => ht && StatsBoardWindows.CarriesHt(w);

    /// <summary>
    /// The customer-facing flop — the active products the window's top left out, the least
    /// sold first, the worst outstanding when nothing of the window's moving sold. In
    /// HT mode the flop is re-ranked by the HT amount, from a summary that carries the HT the
    /// product list does not.
    /// </summary>
    public static IReadOnlyList<StatsActiveProduct> Flop(WindowSummary w, IReadOnlyList<StatsActiveProduct>? active, int take,
        IEnumerable<string>? top = null, bool ht = false)
    {
        // Keys already in the top are excluded so a product never shows in both lists.
        var excluded = (top ?? []).ToHashSet();
        var byHt = RanksByHt(w, ht);
        var amounts = new Dictionary<string, (decimal Ttc, decimal? Ht)>();
        foreach (var p in w.Products)
        {
            var key = p.Key();
            // Adding nullable HT amounts gives null as soon as one line of the key lacks HT, so a
            // product with any line missing HT ranks at 0 in HT mode.
            amounts[key] = amounts.TryGetValue(key, out var total) ? (total.Ttc + p.Ttc, total.Ht + p.Ht) : (p.Ttc, p.Ht);
        }
        // Without an active list, only products the window sold are candidates, labelled by label,
        // then code, then "?".
        IReadOnlyList<StatsActiveProduct> products = active ?? [..w.Products
            .GroupBy(p => p.Key())
            .Select(g => new StatsActiveProduct(g.Key, g.First().Label ?? g.First().Code ?? "?"))];
        return
        [
            .. products
                .Where(p => !excluded.Contains(p.Key))
                .Select(p => (Row: p, Amount: byHt ? amounts.GetValueOrDefault(p.Key).Ht ?? 0 : amounts.GetValueOrDefault(p.Key).Ttc))
                .OrderBy(p => p.Amount)
                .ThenBy(p => p.Row.Name, StringComparer.CurrentCulture)
                .Take(take)
                .Select(p => p.Row),
        ];
    }
}
