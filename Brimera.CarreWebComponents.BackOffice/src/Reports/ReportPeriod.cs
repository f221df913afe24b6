using System;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// The period the <b>synthesis report</b> covers, as a half-open interval
/// <c>[Begin, EndExclusive)</c>.
/// </summary>
public enum ReportPeriodKind
{
    /// <summary>
    /// Point in time: the <b>two last business days</b>
    /// (<c>[today - 1 → today + 1[</c>, 2 days).
    /// </summary>
    Current,
    /// <summary>One service day: <c>[day → day + 1[</c>.</summary>
    Day,
    /// <summary>One calendar month: <c>[YYYY-MM-01 → next month[</c>.</summary>
    Month,
    /// <summary>One calendar year: <c>[YYYY-01-01 → next year[</c>.</summary>
    Year,
    /// <summary>A free range between two pickers.</summary>
    Dates,
}

/// <summary>
/// Begin and EndExclusive are kept at midnight by every factory, so Days counts whole days.
/// </summary>
public sealed record ReportPeriod(ReportPeriodKind Kind, DateTime Begin, DateTime EndExclusive)
{
    /// <summary>Daily lines are only drawn for short periods.</summary>
    public const int MaxDailyDays = 31;

    /// <summary>The current operational window, in days (see <see cref="ReportPeriodKind.Current"/>).</summary>
    public const int CurrentDays = 2;

    /// <summary>
    /// Time of day is dropped before subtracting; a one-month period of 30 days gives 30.
    /// </summary>
    public int Days => (int)(EndExclusive.Date - Begin.Date).TotalDays;

    /// <summary>Monthly lines replace daily ones past <see cref="MaxDailyDays"/> days.</summary>
    public bool UseMonthlyLines => Days > MaxDailyDays;

    /// <summary>
    /// Sites report in their own clock. <see cref="ReportPeriodKind.Current"/> uses no site's
    /// today, so the window spans <c>today ± 1</c> to cover the sites' offsets.
    /// </summary>
    public static ReportPeriod OfCurrent(DateTime today) =>
        new(ReportPeriodKind.Current, today.Date.AddDays(-1), today.Date.AddDays(+1));

    public static ReportPeriod OfDay(DateTime day) => new(ReportPeriodKind.Day, day.Date, day.Date.AddDays(1));

    /// <summary>
    /// AddMonths handles year rollover: December 2024 ends at 2025-01-01.
    /// </summary>
    public static ReportPeriod OfMonth(int year, int month) => new(ReportPeriodKind.Month, new DateTime(year, month, 1), new DateTime(year, month, 1).AddMonths(1));

    public static ReportPeriod OfYear(int year) => new(ReportPeriodKind.Year, new DateTime(year, 1, 1), new DateTime(year + 1, 1, 1));

    /// <summary>
    /// The two dates may come in either order; both ends are included, so the same day twice gives
    /// one day.
    /// </summary>
    public static ReportPeriod OfDates(DateTime from, DateTime to)
    {
        var begin = from <= to ? from.Date : to.Date;
        var end = from <= to ? to.Date : from.Date;
        return new(ReportPeriodKind.Dates, begin, end.AddDays(1));
    }
}
