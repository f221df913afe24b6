using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// The live paid day up to a cut hour, and its place against the same day <b>one week
/// back</b>, whose hours are only counted before that cut hour.
/// </summary>
public sealed record LivePaidDay(
    decimal Ttc,
    decimal Ht,
    int Tickets,
    decimal Discount,
    decimal? Offered,
    IReadOnlyList<ProductSummary> Products,
    decimal PreviousTtc,
    int PreviousTickets,
    int UntilHour,
    bool Comparable = true,
    int? Negatives = null,
    decimal? NegativeTotal = null,
    decimal? Tips = null)
{
    /// <summary>The live day <c>from</c> its windows: today's, and last week's at its cut hour.</summary>
    public static LivePaidDay Of(WindowSummary today, WindowSummary lastWeek, int untilHour)
    {
        // Only last week's hours before the cut count, so at cut hour 14 hours 0 to 13 are summed
        // against today's takings.
        var prior = lastWeek.Hours.Where(hour => hour.Hour < untilHour).ToList();

        // Any sale or nonzero amount today at or past the cut hour makes the comparison uneven, so
        // the day is flagged not comparable.
        var comparable = !today.Hours.Any(hour => hour.Hour >= untilHour && (hour.Ttc != 0 || hour.Count != 0));

        // Negatives and their total stay null when today carries no issues, rather than reading as
        // zero.
        return new LivePaidDay(
            today.Total.Ttc,
            today.Total.Ht,
            today.Total.Tickets,
            today.Total.Discount,
            today.Total.Offered,
            today.Products,
            prior.Sum(hour => hour.Ttc),
            prior.Sum(hour => hour.Count),
            untilHour,
            comparable,
            today.Issues?.Negative,
            today.Issues?.NegativeTotal,
            today.Total.Tips);
    }
}
