/*
 * Turns a raw sales result into a Z breakdown: overall totals, rows grouped by POS, sales type,
 * user, category, product, area and hour, and single-row totals for discounts, free, negative,
 * cancelled and lost sales. Build filters headers and detail lines, then sends them through the
 * shared Rows and Total helpers. Rows groups items by normalized label and sorts by amount
 * including tax. Any null input collection is treated as empty.
 */
namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>Projette les lignes Brimera.Objects en agrégats Z : ventes admises hors pertes/annulées.</summary>
public static class ZBreakdownBuilder
{
    /// <summary>Construit le détail Z à partir du retour brut : on exclut les tickets perdus et les tickets annulés.</summary>
    public static ZBreakdown Build(Brimera.Objects.SalesDataResult data)
    {
        var lost = (data.LostSalesHeaderLines ?? []).ToArray();
        var cancelled = (data.CancellesSalesOrderHeaderLines ?? []).ToArray();
        // Order ids are matched case-insensitively, and blank ids are skipped, so a detail line
        // with a null id (looked up as an empty string) is never excluded by this set.
        var excluded = lost.Concat(cancelled).Select(static header => header.SalesOrderId).Where(static id => !string.IsNullOrEmpty(id)).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // Headers are filtered only by their own lost flag and cancelled date, not by the excluded
        // id set. Detail lines get both checks.
        var headers = (data.SalesHeaderLines ?? []).Where(static header => !header.IsLost && !header.CancelledDate.HasValue).ToArray();
        var details = (data.SalesDetailLines ?? []).Where(line => !line.CancelledDate.HasValue && !excluded.Contains(line.SalesOrderId ?? string.Empty)).ToArray();
        // Sums each header's Count rather than counting headers, so two headers with Count 3 and 1
        // give 4.
        var count = headers.Sum(static header => header.Count);
        var guests = headers.Sum(static header => header.TotalGuestCount);
        var ttc = headers.Sum(static header => header.TotalDue);
        var ht = headers.Sum(static header => header.TotalTaxExcluded);
        var vat = headers.Sum(static header => header.TotalTaxAmount);
        var byPos = Rows(headers, static header => header.ClosedPosMachineName, static header => header.Count, static header => header.TotalDue, static header => header.TotalTaxExcluded, static header => header.TotalTaxAmount);
        var byType = RevenuePerSalesType(details);
        var byUser = Rows(headers, static header => header.CreateUserLogin, static header => header.Count, static header => header.TotalDue, static header => header.TotalTaxExcluded, static header => header.TotalTaxAmount);
        // Category falls back to the product family when the category name is blank.
        var byCat = Rows(details, Category, static line => (decimal)line.Qty, static line => line.TotalDue, static line => line.TotalDueTaxExcluding, static line => line.TotalTaxAmount);
        var byProduct = Rows(details, static line => line.Name, static line => (decimal)line.Qty, static line => line.TotalDue, static line => line.TotalDueTaxExcluding, static line => line.TotalTaxAmount);
        var byArea = Rows(details, static line => line.Area, static line => (decimal)line.Qty, static line => line.TotalDue, static line => line.TotalDueTaxExcluding, static line => line.TotalTaxAmount);
        var hourLog = new List<ZRow>();
        // Hour rows are re-sorted by ordinal comparison of the normalized key, which replaces the
        // descending amount order that Rows returns.
        hourLog.AddRange(Rows(details, static line => line.CreateHour, static line => (decimal)line.Qty, static line => line.TotalDue, static line => line.TotalDueTaxExcluding, static line => line.TotalTaxAmount).OrderBy(static row => row.Key, StringComparer.Ordinal));
        var byHour = hourLog.AsReadOnly();
        var hourQty = new List<ZRow>();
        hourQty.AddRange(Rows(headers, static header => header.CreateHour, static header => header.Count, static header => header.TotalDue, static header => header.TotalTaxExcluded, static header => header.TotalTaxAmount).OrderBy(static row => row.Key, StringComparer.Ordinal));
        var byHourQty = hourQty.AsReadOnly();
        // Each detail line with a nonzero discount counts as 1, and the row total is the sum of
        // those discount values.
        var discEnc = Total(details.Where(static line => line.TotalDiscountValue != 0m), _ => 1m, static line => line.TotalDiscountValue);
        // Free tickets are valued at SubTotal, not TotalDue.
        var gratEnc = Total(headers.Where(static header => header.IsFree), static header => header.Count, static header => header.SubTotal);
        var annEnc = Total(headers.Where(static header => header.IsNegative), static header => header.Count, static header => header.TotalDue);
        var annul = Total(cancelled, static header => header.Count, static header => header.TotalDue);
        // Unlike annul, which sums the Count of cancelled headers, this counts one per cancelled
        // detail line.
        var annulRaw = Total(data.CancelledSalesDetailLines ?? [], static _ => 1m, static line => line.TotalDue);
        var perdu = Total(lost, static header => header.Count, static header => header.TotalDue);
        var marg = details.Sum(static line => line.TotalMargin);
        var ht2 = details.Sum(static line => line.TotalDueTaxExcluding);
        // The final group holds the margin sum, the detail amount excluding tax, and a flag that
        // is true when at least one kept line has a nonzero unit cost.
        return new(count, guests, ttc, ht, vat, byPos, byType, byUser, byCat, byProduct, byArea, byHour, byHourQty, discEnc, gratEnc, annEnc, annul, annulRaw, perdu, new(marg, ht2, details.Any(static line => line.UnitCostPriceTaxExcluding != 0m)));
    }

    /// <summary>Chiffre d'affaires par type de vente, avec le nombre de tickets distincts de chaque type.</summary>
    public static IReadOnlyList<ZRow> RevenuePerSalesType(IEnumerable<Brimera.Objects.SalesDetailLine> details)
    {
        var rows = new List<ZRow>();
        // Only lines accepted by IsRevenue are kept. The count is the number of distinct order
        // ids, compared case-insensitively, so three lines spread over two orders give 2.
        rows.AddRange(details.Where(Brimera.Objects.Services.Models.TotalSalesReportModel.IsRevenue).GroupBy(static line => Brimera.CarreWebComponents.BackOffice.Reports.ReportConsolidation.NormalizeCode(line.SalesTypeName)).Select(static group => new ZRow(group.Key, group.Select(static line => line.SalesTypeName).FirstOrDefault(static text => !string.IsNullOrWhiteSpace(text))?.Trim() ?? string.Empty, group.Select(static line => line.SalesOrderId).Distinct(StringComparer.OrdinalIgnoreCase).Count(), group.Sum(static line => line.TotalDue), group.Sum(static line => line.TotalDueTaxExcluding), group.Sum(static line => line.TotalTaxAmount))).OrderByDescending(static row => row.Ttc));
        return rows.AsReadOnly();
    }

    /// <summary>
    /// A category name that is only whitespace also falls back to the family, which may itself be
    /// null.
    /// </summary>
    private static string? Category(Brimera.Objects.SalesDetailLine line) => !string.IsNullOrWhiteSpace(line.ProductCategoryName) ? line.ProductCategoryName : line.ProductFamily;

    /// <summary>
    /// Amounts excluding tax and VAT are always 0 in these rows. The sequence is enumerated once
    /// per sum, so a filtered source is filtered twice.
    /// </summary>
    private static ZRow Total<T>(IEnumerable<T> items, Func<T, decimal> count, Func<T, decimal> ttc) => new(string.Empty, string.Empty, items.Sum(count), items.Sum(ttc), 0m, 0m);

    private static IReadOnlyList<ZRow> Rows<T>(IEnumerable<T> items, Func<T, string?> label, Func<T, decimal> count, Func<T, decimal> ttc, Func<T, decimal> ht, Func<T, decimal> vat)
    {
        var rows = new List<ZRow>();
        // Items whose labels normalize to the same code share one row. Its display text is the
        // first non-blank label, trimmed, or empty if every label is blank. Count and the three
        // amounts are summed using the given selectors.
        rows.AddRange(items.GroupBy(item => Brimera.CarreWebComponents.BackOffice.Reports.ReportConsolidation.NormalizeCode(label(item))).Select(group => new ZRow(group.Key, group.Select(label).FirstOrDefault(static text => !string.IsNullOrWhiteSpace(text))?.Trim() ?? string.Empty, group.Sum(count), group.Sum(ttc), group.Sum(ht), group.Sum(vat))).OrderByDescending(static row => row.Ttc));
        return rows.AsReadOnly();
    }
}
