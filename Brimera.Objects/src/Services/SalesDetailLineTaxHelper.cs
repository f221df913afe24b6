namespace Brimera.Objects.Services;

/// <summary>
///     Adapte les lignes de detail de vente (avec taux de TVA) au cumul des taxes
///     par jour de vente ([DailyTaxHelper])
/// </summary>
public static class SalesDetailLineTaxHelper
{
    /// <summary>
    ///     Convertit les lignes de detail de vente en montants TTC ventiles par
    ///     jour et par taux de TVA
    /// </summary>
    public static List<DailyTaxAmount> ToDailyTaxAmounts(IEnumerable<SalesDetailLine> lines)
    {
        // Null input gives an empty list and null lines are skipped. Day keeps only the date, so
        // lines sold at different times on the same day fall on the same day.
        return (lines ?? Enumerable.Empty<SalesDetailLine>())
            .Where(l => l != null)
            .Select(l => new DailyTaxAmount
            {
                Day = l.ArchivedDate.Date,
                TaxRate = l.TaxRate,
                AmountTtc = l.TotalDue
            })
            .ToList();
    }

    /// <summary>
    ///     Convertit le cumul des taxes en lignes affichables, triees par
    ///     taux de TVA croissant.
    /// </summary>
    public static List<TaxLine> ToTaxLines(IEnumerable<TaxBreakdownLine> breakdown)
    {
        // Sorted by ascending tax rate whatever the input order. AmountTtc is copied to
        // AllTaxesIncluded.
        return (breakdown ?? Enumerable.Empty<TaxBreakdownLine>())
            .Where(b => b != null)
            .OrderBy(b => b.TaxRate)
            .Select(b => new TaxLine
            {
                TaxRate = b.TaxRate,
                AllTaxesIncluded = b.AmountTtc,
                ExcludingTax = b.AmountExcludingTax,
                TaxAmount = b.TaxAmount
            })
            .ToList();
    }

    /// <summary>
    ///     Calcule, jour par jour puis total, les montants HT / TVA
    ///     a partir des lignes d'un document.
    ///     Retourne le bloc utilise par
    ///     <see cref="ApplySumOfDays" />.
    /// </summary>
    /// <param name="sourceLines">
    ///     Lignes source du calcul
    /// </param>
    public static TaxBreakdownLine SumOfDays(IEnumerable<SalesDetailLine> sourceLines)
    {
        // The amounts are split by day and tax rate by ToDailyTaxAmounts before being summed.
        return DailyTaxHelper.Total(
            DailyTaxHelper.SumOfDays(ToDailyTaxAmounts(sourceLines), false));
    }

    /// <summary>
    ///     Ecrit sur la ligne cible les totaux HT / TVA calcules jour par jour a
    ///     partir des lignes source.
    /// </summary>
    public static SalesDetailLine ApplySumOfDays(SalesDetailLine target, IEnumerable<SalesDetailLine> sourceLines)
    {
        var totals = SumOfDays(sourceLines);
        // Only the tax-excluded total and the tax amount are written. TotalDue of the target is
        // left as is, and the same instance is returned.
        target.TotalDueTaxExcluding = totals.AmountExcludingTax;
        target.TotalTaxAmount = totals.TaxAmount;
        return target;
    }
}
