using Brimera.Blazor.Core.Period;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Point d'une série : <paramref name="Label"/> est la valeur de la clé de regroupement
/// (« 2026-05 » pour du temporel mensuel, « Printemps » pour un segment comportemental,
/// un nom de planète) ; <paramref name="Count"/> la taille de la cellule pour les
/// agrégats répartis (0 pour une valeur indivise) ; <paramref name="Missing"/> marque
/// un point absent du rapport.
/// </summary>
public sealed record StatPoint(string Label, decimal Value, int Count = 0, bool Missing = false);

/// <summary>
/// Période nommable d'une URL : <paramref name="Mode"/> mois ou année et sa borne au jour près.
/// </summary>
public sealed record StatsLinkPeriod(PeriodSelector.PeriodMode Mode, DateTime Begin, DateTime End)
{
    /// <summary>
    /// La période de deux bornes quelconques, ou <c>null</c> quand elle n'est pas nommable
    /// — absente, ou une intersection sans jour dedans.
    /// </summary>
    public static StatsLinkPeriod? Of(DateTime? begin, DateTime? endExclusive)
    {
        // Times of day are dropped first, so two bounds on the same calendar day count as empty.
        DateTime? b = begin?.Date, e = endExclusive?.Date;

        if (b is null || e is null || e <= b) return null;

        // Month wins over year: a bound on 1 January with an end one month later is a month.
        // Example: 2026-05-01 to 2026-06-01 is Month, 2026-01-01 to 2027-01-01 is Year, 2026-05-03
        // to 2026-05-10 is Free.
        PeriodSelector.PeriodMode mode = b.Value.Day == 1 && e == b.Value.AddMonths(1) ? PeriodSelector.PeriodMode.Month
            : b.Value.DayOfYear == 1 && e == b.Value.AddYears(1) ? PeriodSelector.PeriodMode.Year
            : PeriodSelector.PeriodMode.Free;

        // The stored end is inclusive: an exclusive end of 2026-06-01 becomes 2026-05-31.
        return new StatsLinkPeriod(mode, b.Value, e.Value.AddDays(-1)); // toujours un jour plein
    }
}
