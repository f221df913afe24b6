using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// Les calculs des stats (sans rendu) : la periode et sa fenetre de comparaison, les series des graphiques, les
    /// tableaux par mois et la ventilation par heure. Isoles pour les tester sans MudBlazor ; la page de stats ne fait que
    /// les afficher. Les donnees arrivent deja groupees au jour, il ne reste donc qu'a agreger les mois.
    /// </summary>
    public static class StatsMath
    {
        /// <summary>En dessous de ce nombre de jours, le detail se fait au jour ; au-dessus (ou pour une annee entiere), il se
        /// fait au mois, afin de garder des barres lisibles.</summary>
        public const int MaxDailyDetailDays = 62;

        /// <summary>
        /// La periode de comparaison : pour un mois ou une annee, le meme intervalle decale d'un an ; sinon, selon le choix,
        /// l'intervalle de meme longueur qui precede la periode ou le meme intervalle l'annee d'avant. Une fin de mois
        /// inexistante l'annee d'avant est ramenee au dernier jour du mois.
        /// </summary>
        public static (DateTime Begin, DateTime End)? ComparisonWindow(StatsPeriodUnit unit, DateTime begin, DateTime end, StatsComparison choice = StatsComparison.None)
        {
            begin = begin.Date;
            end = end.Date;
            // A reversed range has no comparison; the time of day was dropped first so same-day
            // bounds stay valid.
            if (end < begin)
            {
                return null;
            }
            switch (unit)
            {
                case StatsPeriodUnit.Month:
                    // The month unit compares the same month a year earlier from its first day,
                    // whatever day begin falls on; e.g. begin 2024-03-10 gives 2023-03-01.
                    var monthStart = new DateTime(begin.Year - 1, begin.Month, 1);
                    // The comparison ends on the same day number as end, clamped to the month
                    // length; e.g. end 2024-02-29 gives 2023-02-28.
                    return (monthStart, EndOfSameDays(monthStart, end.Day));
                case StatsPeriodUnit.Year:
                    // Year and LastYear shift both bounds by one year, so a 29 February bound
                    // becomes 28 February and the window may be one day shorter.
                    return (SameDayLastYear(begin), SameDayLastYear(end));
                default:
                    switch (choice)
                    {
                        case StatsComparison.Previous:
                            // Inclusive length, so the window immediately precedes begin with no
                            // overlap; e.g. 1 to 7 June (7 days) compares with 25 to 31 May.
                            var days = (end - begin).Days + 1;
                            return (begin.AddDays(-days), begin.AddDays(-1));
                        case StatsComparison.LastYear:
                            return (SameDayLastYear(begin), SameDayLastYear(end));
                        default:
                            return null;
                    }
            }
        }

        /// <summary>Le 29 fevrier n'existant pas l'annee d'avant, on retombe sur le dernier jour du mois.</summary>
        static DateTime SameDayLastYear(DateTime day) => new DateTime(day.Year - 1, day.Month, Math.Min(day.Day, DateTime.DaysInMonth(day.Year - 1, day.Month)));

        /// <summary>Fin de la meme tranche de jours dans le mois donne, bornee au dernier jour de ce mois.</summary>
        public static DateTime EndOfSameDays(DateTime monthStart, int day) => new DateTime(monthStart.Year, monthStart.Month, Math.Min(day, DateTime.DaysInMonth(monthStart.Year, monthStart.Month)));

        /// <summary>La variation en pourcentage ; null quand la periode precedente est a 0 (la variation est alors indefinie).</summary>
        public static decimal? Variation(decimal current, decimal previous) => previous == 0m ? null : (current - previous) / Math.Abs(previous) * 100m;

        /// <summary>Le panier moyen (montant / nombre), null sans vente.</summary>
        public static decimal? Average(decimal amount, int count) => count <= 0 ? null : Math.Round(amount / count, 2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// La serie du graphique TTC : un point par jour en l'absence de decoupage, sinon un point par mois (le TTC est la
        /// somme du mois, ce qui preserve le total de la periode).
        /// </summary>
        public static IReadOnlyList<StatPoint> DayPoints(IEnumerable<DaySummary> days, bool monthly, CultureInfo culture = null)
        {
            culture = culture ?? CultureInfo.CurrentCulture;
            if (!monthly)
            {
                // Day labels carry no year, so a daily series is only unambiguous within the daily
                // detail limit.
                return days.OrderBy(d => d.Date).Select(d => new StatPoint(d.Date.ToString("dd/MM", culture), d.Ttc, d.Tickets)).ToList();
            }
            // Months are keyed by year and month, so the same month in two years stays separate
            // even though both show the same "MMM" label.
            return days.GroupBy(d => new DateTime(d.Date.Year, d.Date.Month, 1))
                .OrderBy(g => g.Key)
                .Select(g => new StatPoint(g.Key.ToString("MMM", culture), g.Sum(d => d.Ttc), g.Sum(d => d.Tickets))).ToList();
        }

        /// <summary>La periode est trop longue pour le detail au jour : on bascule au mois.</summary>
        public static bool UsesMonths(bool wholeYear, DateTime begin, DateTime end) => wholeYear || (end.Date - begin.Date).Days + 1 > MaxDailyDetailDays;

        /// <summary>
        /// One row per calendar month that has at least one day of data; Month is always the first
        /// of that month, so months with no days produce no row.
        /// </summary>
        public sealed record MonthRow(DateTime Month, decimal Ht, decimal Vat, decimal Ttc, int Tickets, int Guests);

        /// <summary>Agregation des jours par mois : HT, TVA, TTC, tickets et couverts.</summary>
        public static IReadOnlyList<MonthRow> MonthRows(IEnumerable<DaySummary> days) => days
            .GroupBy(d => new DateTime(d.Date.Year, d.Date.Month, 1))
            .OrderBy(g => g.Key)
            .Select(g => new MonthRow(g.Key, g.Sum(d => d.Ht), g.Sum(d => d.Vat), g.Sum(d => d.Ttc), g.Sum(d => d.Tickets), g.Sum(d => d.Guests))).ToList();

        /// <summary>Les heures sans vente sont masquees : la journee compte ~24 colonnes, dont la plupart restent vides la nuit.</summary>
        public static IReadOnlyList<StatPoint> HourPoints(IEnumerable<HourSummary> hours) => hours
            .OrderBy(h => h.Hour)
            .Where(h => h.Ttc != 0m || h.Count != 0)
            .Select(h => new StatPoint($"{h.Hour:00} h", h.Ttc, h.Count)).ToList();

        /// <summary>
        /// Les deux series par heure des graphiques cote a cote, sur les memes heures : toute heure vendue dans l'une ou
        /// l'autre periode figure dans les deux series (a 0 la ou elle n'a rien vendu), pour que les graphiques restent alignes.
        /// </summary>
        public static (IReadOnlyList<StatPoint> Period, IReadOnlyList<StatPoint> Comparison) HourPairs(IReadOnlyList<HourSummary> current, IReadOnlyList<HourSummary> previous)
        {
            static bool Sold(HourSummary h) => h.Ttc != 0m || h.Count != 0;
            // Hours sold in either period, deduplicated and sorted, so both series share the same
            // labels; a null previous adds no hours.
            var hours = current.Where(Sold).Select(h => h.Hour).Union(previous?.Where(Sold).Select(h => h.Hour) ?? Array.Empty<int>()).Order().ToList();
            static StatPoint Point(IReadOnlyList<HourSummary> series, int hour)
            {
                // An hour missing from a series yields a point at 0 rather than being skipped,
                // which keeps the two series the same length.
                var row = series.FirstOrDefault(h => h.Hour == hour);
                return new StatPoint($"{hour:00} h", row?.Ttc ?? 0m, row?.Count ?? 0);
            }
            IReadOnlyList<StatPoint> ComparisonPoints() => hours.Select(h => Point(previous, h)).ToList();
            // Comparison stays null when there is no previous period, so callers can tell "no
            // comparison" from "nothing sold".
            return (hours.Select(h => Point(current, h)).ToList(), previous == null ? null : ComparisonPoints());
        }

        /// <summary>
        /// Les meilleures ventes classees par montant TTC, avec un nom de repli ; les lignes vides sont masquees.
        /// </summary>
        public static IReadOnlyList<StatPoint> Named(IEnumerable<NamedSummary> rows, int take = 0)
        {
            var points = rows.Where(r => r.Ttc != 0m || r.Count != 0).OrderByDescending(r => r.Ttc)
                .Select(r => new StatPoint(string.IsNullOrWhiteSpace(r.Name) ? "?" : r.Name, r.Ttc, r.Count));
            // A take of 0 or less keeps every row.
            return (take > 0 ? points.Take(take) : points).ToList();
        }

        /// <summary>
        /// Le camembert des categories, reconstitue de la liste des produits. Les produits sans categorie sont regroupes
        /// sous la mention fournie.
        /// </summary>
        public static IReadOnlyList<StatPoint> Categories(IEnumerable<ProductSummary> products, string none) => products
            .GroupBy(p => string.IsNullOrWhiteSpace(p.Category) ? none : p.Category.Trim(), StringComparer.CurrentCultureIgnoreCase)
            .Select(g => new StatPoint(g.Key, g.Sum(p => p.Ttc), (int) Math.Round(g.Sum(p => p.Qty))))
            .Where(p => p.Value != 0m || p.Count != 0).OrderByDescending(p => p.Value).ToList();

        /// <summary>La courbe de comparaison calee point pour point sur la periode ; null si elle est vide ou si les longueurs divergent.</summary>
        public static IReadOnlyList<StatPoint> AlignedPrevious(IReadOnlyList<StatPoint> current, IReadOnlyList<StatPoint> previous) =>
            previous != null && previous.Count > 0 && previous.Count == current.Count ? previous : null;
    }
}
