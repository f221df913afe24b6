namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// A financial exercise, as a plain value for the stats layer.
/// </summary>
public sealed record StatsExercise(string Name, DateTime Begin, DateTime End);

public enum StatsPeriodKind
{
    Day,
    Week,
    Month,
    FinancialYear,

    /// <summary>Any range, never past the last full closing.</summary>
    Range
}

/// <summary>
/// A reporting period. Checkout-derived figures stop at <see cref="End"/>, the last full closing
/// on or before the period's end. <see cref="FullEnd"/> is the uncut end, for the caption, the
/// window of the figures from the caisses and the forecast.
/// </summary>
public sealed record StatsPeriod(
    StatsPeriodKind Kind,
    DateTime Begin,
    DateTime End,
    DateTime FullEnd,
    StatsExercise? Exercise = null)
{
    // The longest range allowed, in days (two years).
    public const int MaxRangeDays = 731;

    /// <summary>A week's days, to cut last year and the forecast along.</summary>
    public const int WeekDays = 7;

    /// <summary>364 days: the offset of "same section one year earlier" that lands on the same weekday.</summary>
    public const int LastYearDays = 364;

    /// <summary>
    /// A single day is never cut and takes no last closing.
    /// </summary>
    public static StatsPeriod OfDay(DateTime day) => new(StatsPeriodKind.Day, day.Date, day.Date, day.Date);

    /// <summary>
    /// Monday–Sunday, cut at the last full closing, the uncut end kept for the forecast
    /// reference.
    /// </summary>
    public static StatsPeriod OfWeek(DateTime day, DateTime lastClosed)
    {
        // DayOfWeek counts Sunday as 0; adding 6 modulo 7 makes Monday 0 and Sunday 6, e.g. a
        // Sunday goes back 6 days.
        var monday = day.Date.AddDays(-(((int)day.DayOfWeek + 6) % 7));

        return Cut(StatsPeriodKind.Week, monday, monday.AddDays(6), lastClosed);
    }

    public static StatsPeriod OfMonth(DateTime day, DateTime lastClosed)
    {
        var begin = new DateTime(day.Year, day.Month, 1);

        // The last day of the month: the first of the next month minus one day, so 28, 29, 30 or
        // 31 as the month has it.
        return Cut(StatsPeriodKind.Month, begin, begin.AddMonths(1).AddDays(-1), lastClosed);
    }

    /// <summary>
    /// The exercise is kept on the period, for the caption and for finding the neighbouring
    /// exercise.
    /// </summary>
    public static StatsPeriod OfExercise(StatsExercise exercise, DateTime lastClosed) =>
        Cut(StatsPeriodKind.FinancialYear, exercise.Begin.Date, exercise.End.Date, lastClosed) with
        {
            Exercise = exercise
        };

    public static StatsPeriod OfRange(DateTime begin, DateTime end, DateTime lastClosed)
    {
        (begin, end) = begin <= end ? (begin.Date, end.Date) : (end.Date, begin.Date);

        // A range never goes past the last closing; a range wholly after it collapses to that
        // single day.
        if (end > lastClosed.Date) end = lastClosed.Date;

        if (begin > end) begin = end;

        // Keeps the most recent 731 days, moving the begin and never the end.
        if ((end - begin).Days + 1 > MaxRangeDays) begin = end.AddDays(-MaxRangeDays + 1);

        // FullEnd equals End, so a range is never cut and has no forecast reference.
        return new(StatsPeriodKind.Range, begin, end, end);
    }

    /// <param name="lastClosed">the last closing the counts may not go past</param>
    private static StatsPeriod Cut(StatsPeriodKind kind, DateTime begin, DateTime fullEnd, DateTime lastClosed) =>
        new(kind, begin, fullEnd > lastClosed.Date && lastClosed.Date >= begin ? lastClosed.Date : fullEnd, fullEnd);

    /// <summary>
    /// Counts both bounds: a single day is 1, a full week 7.
    /// </summary>
    public int Days => (End - Begin).Days + 1;

    /// <summary>The period just before the same span — of the same kind, at its real length.</summary>
    /// <param name="previousExercise">The previous financial exercise, so the comparison follows its actual dates;
    /// without it a financial year compares to the same dates one year earlier.</param>
    public (DateTime Begin, DateTime End) Previous(StatsExercise? previousExercise = null) => Kind switch
    {
        StatsPeriodKind.Week => (Begin.AddDays(-WeekDays), End.AddDays(-WeekDays)),
        StatsPeriodKind.Month => (Begin.AddMonths(-1),
            StatsMath.EndOfSameDays(Begin.AddMonths(-1), End.Day)),
        StatsPeriodKind.FinancialYear when previousExercise != null =>
        (
            previousExercise.Begin.Date,
            previousExercise.Begin.Date.AddDays(Days - 1) > previousExercise.End.Date
                ? previousExercise.End.Date
                : previousExercise.Begin.Date.AddDays(Days - 1)
        ),
        StatsPeriodKind.FinancialYear => (Begin.AddYears(-1), End.AddYears(-1)),
        _ => (Begin.AddDays(-Days), Begin.AddDays(-1))
    };

    /// <summary>The same period last year: for the months and the annual stats, the same dates one
    /// year earlier; for days and weeks, the same weekday 52 weeks earlier (364 days).</summary>
    public (DateTime Begin, DateTime End) LastYear() => Kind switch
    {
        StatsPeriodKind.Day or StatsPeriodKind.Week => (Begin.AddDays(-LastYearDays), End.AddDays(-LastYearDays)),
        StatsPeriodKind.Month => (Begin.AddYears(-1),
            StatsMath.EndOfSameDays(Begin.AddYears(-1), End.Day)),
        // also for a range: there is no better reference year.
        _ => (Begin.AddYears(-1), End.AddYears(-1))
    };

    /// <summary>
    /// The reference for the rest of a cut period (past <see cref="End"/> up to <see cref="FullEnd"/>):
    /// for a week, the same days one week earlier; for a month or a financial year, the same section
    /// one year earlier. Null when the period isn't cut, or for other kinds.
    /// </summary>
    public (DateTime Begin, DateTime End)? ForecastReference()
    {
        // Not cut: End has already reached FullEnd, so there is no rest to forecast.
        if (End >= FullEnd) return null;

        var start = End.AddDays(1);

        return Kind switch
        {
            StatsPeriodKind.Week => (start.AddDays(-WeekDays), FullEnd.AddDays(-WeekDays)),
            StatsPeriodKind.Month =>
                SameRemainingDays(Begin.AddYears(-1).AddDays(End.Day), Begin.AddYears(-1).AddMonths(1).AddDays(-1)),
            StatsPeriodKind.FinancialYear => SameRemainingDays(start.AddYears(-1), FullEnd.AddYears(-1)),
            _ => null
        };
    }

    /// <summary>The same section one year earlier: as many days as the rest has left, clamped to
    /// <paramref name="refEnd"/>.</summary>
    private (DateTime Begin, DateTime End) SameRemainingDays(DateTime start, DateTime refEnd)
    {
        // The reference spans as many days as the rest: End Jan 20 with FullEnd Jan 31 leaves 11
        // days, start through start plus 10.
        var limit = start.AddDays((FullEnd - End).Days - 1);

        if (limit > refEnd) limit = refEnd;

        // If start is already past refEnd the section collapses to the single day refEnd rather
        // than running backwards.
        return (start > limit ? limit : start, limit);
    }

    /// <summary>The period one step before or after; for a financial year the neighbouring exercise.
    /// Null for a range, or when the step would begin after the last closing.</summary>
    public StatsPeriod? Step(int direction, DateTime lastClosed, IReadOnlyList<StatsExercise> exercises)
    {
        // Week steps move the Monday by 7 days per unit of direction, so a direction of 2 skips a
        // week.
        StatsPeriod? step = Kind switch
        {
            StatsPeriodKind.Day => OfDay(Begin.AddDays(direction)),

            StatsPeriodKind.Week => OfWeek(Begin.AddDays(direction * 7), lastClosed),

            StatsPeriodKind.Month => OfMonth(Begin.AddMonths(direction), lastClosed),

            StatsPeriodKind.FinancialYear => StepExercise(direction, lastClosed, exercises),

            _ => null // a range covers any dates, there's nothing to step to
        };

        // Refuses a step that would begin after the last closing, so moving forward stops at the
        // current period.
        return step is not null && step.Begin <= lastClosed.Date ? step : null;
    }

    private StatsPeriod? StepExercise(int direction, DateTime lastClosed, IReadOnlyList<StatsExercise> exercises)
    {
        var ordered = exercises.OrderBy(e => e.Begin).ToList();

        // Compares against Begin as is, so it matches only when the exercise begin has no time of
        // day or this period was built from it.
        var index = ordered.FindIndex(e => e.Begin.Date == Begin); // -1 when the period isn't one of the exercises

        // An unknown begin with a list of exercises gives null; only with no exercises at all does
        // it step by calendar years.
        if (index < 0) return ordered.Count > 0 ? null : OfExercise(ExerciseOf(Begin.AddYears(direction), []), lastClosed);

        index += direction;

        return index < 0 || index >= ordered.Count ? null : OfExercise(ordered[index], lastClosed);
    }

    /// <summary>The exercise holding the day, else the latest that already began, else the calendar year.</summary>
    public static StatsExercise ExerciseOf(DateTime day, IReadOnlyList<StatsExercise> exercises) =>
        exercises.FirstOrDefault(e => e.Begin.Date <= day && day <= e.End.Date)
        ?? exercises.Where(e => e.Begin.Date <= day).OrderByDescending(e => e.Begin).FirstOrDefault()
        ?? new(day.Year.ToString(System.Globalization.CultureInfo.InvariantCulture), new(day.Year, 1, 1), new(day.Year, 12, 31));

    /// <summary>A caisse, as an exercise: whole days, the closing counted from the opening time and
    /// taken as exclusive.</summary>
    public static StatsExercise FromCaisse(string name, DateTime begin, DateTime end) =>
        new(name, begin.Date, (end - begin.TimeOfDay).AddTicks(-1).Date);

    /// <summary>
    /// The previous financial exercise before the given one: its own dates, so year to year doesn't
    /// drift by a day when an exercise isn't exactly a year — or null when there is none.
    /// </summary>
    public static StatsExercise? ExerciseBefore(StatsExercise exercise, IReadOnlyList<StatsExercise> exercises) =>
        exercises.Where(e => e.Begin < exercise.Begin).OrderByDescending(e => e.Begin).FirstOrDefault();
}

public static class StatsPeriodText
{
    public static string Long(DateTime begin, DateTime end, string fromTo, System.Globalization.CultureInfo culture) =>
        begin.Date == end.Date
            ? Capitalize(begin.ToString("dddd d MMMM yyyy", culture), culture)
            : string.Format(culture, fromTo,
                begin.ToString(begin.Year != end.Year ? "dddd d MMMM yyyy"
                    : begin.Month != end.Month ? "dddd d MMMM" : "dddd d", culture),
                end.ToString("dddd d MMMM yyyy", culture));

    /// <summary>
    /// The same shortening as the long caption, joined with an en dash and without the fromTo
    /// format.
    /// </summary>
    public static string Short(DateTime begin, DateTime end, System.Globalization.CultureInfo culture) =>
        begin.Date == end.Date ? begin.ToString("ddd d MMM yyyy", culture)
        : begin.ToString(begin.Year != end.Year ? "ddd d MMM yyyy"
            : begin.Month != end.Month ? "ddd d MMM" : "ddd d", culture)
          + " – " + end.ToString("ddd d MMM yyyy", culture);

    public static string Month(DateTime month, System.Globalization.CultureInfo culture) =>
        Capitalize(month.ToString("MMMM yyyy", culture), culture);

    /// <summary>A financial exercise's label: its year(s) — "2026", or "2025-2026" across years.</summary>
    public static string ExerciseYears(DateTime begin, DateTime end) =>
        begin.Year == end.Year ? begin.Year.ToString(System.Globalization.CultureInfo.InvariantCulture)
        : $"{begin.Year}-{end.Year}";

    /// <summary>
    /// A date bound of a period, as written: in French the first of the month reads "1er",
    /// elsewhere a plain day and month.
    /// </summary>
    public static string Bound(DateTime day, System.Globalization.CultureInfo culture) =>
        day.Day == 1 && culture.TwoLetterISOLanguageName == "fr"
            ? "1er " + day.ToString("MMM", culture)
            : day.ToString("d MMM", culture);

    /// <summary>
    /// Only the first character changes, using the culture's casing rules, because dddd and MMMM
    /// names come out in lower case in some cultures.
    /// </summary>
    private static string Capitalize(string text, System.Globalization.CultureInfo culture) =>
        text.Length == 0 ? text : char.ToUpper(text[0], culture) + text[1..];
}
