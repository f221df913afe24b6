using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// The natural end of day estimated from a prior week's closed day: the saved hours after
/// now <i>are</i> its rest of day, and the current clock hour's share of it is prorated by
/// the minutes left in the hour. Nothing when there is no prior day to lean on.
/// </summary>
public static class LiveForecast
{
    public static decimal? Of(decimal live, IReadOnlyList<HourSummary>? lastWeek, DateTime at)
    {
        // A missing week or one summing to zero gives no projection at all, not a live total.
        if (lastWeek is null || lastWeek.Sum(hour => hour.Ttc) == 0)
        {
            return null;
        }

        var current = lastWeek.FirstOrDefault(hour => hour.Hour == at.Hour)?.Ttc ?? 0;
        var after = lastWeek.Where(hour => hour.Hour > at.Hour).Sum(hour => hour.Ttc);

        // At 14:15 with 200 in last week's 14 hour, 150 of it is added: 200 × 45 / 60.
        return Math.Round(live + after + current * (60 - at.Minute) / 60m, 2, MidpointRounding.AwayFromZero);
    }
}
