namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>Fusionne les bilans des sites en un bilan réseau.</summary>
public static class ReportConsolidation
{
    /// <summary>
    /// Consolide les bilans des sites qui y contribuent. Les autres sont signalés
    /// comme bloquants, et la part non identifiée des produits reste à part.
    /// </summary>
    public static ConsolidatedReport Consolidate(IReadOnlyList<SiteReport> sites)
    {
        // Materialised once because it is enumerated for every section below.
        var contributing = sites.Where(site => site.Contributes).ToArray();
        // Currencies are trimmed and upper-cased before the distinct, so " eur" and "EUR" count
        // once; blank codes are dropped rather than counted as a currency.
        var currencies = contributing
            .Select(site => NormalizeCode(site.Currency)).Where(code => code.Length > 0)
            .Distinct(StringComparer.Ordinal).Order(StringComparer.Ordinal).ToArray();

        // Blocking and limited-to-totals sites are kept as whole reports so exports can label
        // them.
        var consolidated = new ConsolidatedReport(
            SitesExpected: sites.Count,
            SitesIncluded: contributing.Length,
            MissingSites: [.. sites.Where(site => !site.Contributes)],
            PartialSites: [.. contributing.Where(site => site.State == SiteState.Partial)],
            Currencies: currencies);

        // When the report cannot be consolidated, only the counts, blocking sites and currencies
        // are returned; every merged section stays at its default.
        if (!consolidated.IsConsolidable)
        {
            return consolidated;
        }

        // A product line without a site name takes its own site's name, so unidentified lines,
        // which are never merged, still show where they came from.
        var (products, unidentified) = MergeProducts(contributing.SelectMany(site =>
            site.Products.Select(line => line with { SiteName = line.SiteName ?? site.Name })));
        return consolidated with
        {
            Totals = contributing.Where(site => site.Totals is not null)
                .Aggregate(SiteTotals.Empty, (sum, site) => sum + site.Totals!),
            SalesTypes = MergeSalesTypes(contributing.SelectMany(site => site.SalesTypes)),
            Payments = MergePayments(contributing.SelectMany(site => site.Payments)),
            Declared = MergeDeclared(contributing.SelectMany(site => site.Declared)),
            Vat = MergeVat(contributing.SelectMany(site => site.Vat)),
            Products = products,
            UnidentifiedProducts = unidentified,
            Hours = MergeHours(contributing.SelectMany(site => site.Hours)),
            Areas = MergeAreas(contributing.SelectMany(site => site.Areas)),
            Users = MergeUsers(contributing.SelectMany(site => site.Users)),
        };
    }

    /// <summary>
    /// Fusionne par tranche d&apos;heure. Une tranche sans activité n&apos;est pas
    /// créée : son absence et un zéro ne signifient pas la même chose.
    /// </summary>
    public static IReadOnlyList<HourAmount> MergeHours(IEnumerable<HourAmount> lines)
    {
        // Hours stay in the unit the sites send; no hour outside the input appears, even one that
        // was zero everywhere.
        return [.. lines.GroupBy(line => line.Hour).Select(group => new HourAmount(
            group.Key, group.Sum(line => line.Ttc), group.Sum(line => line.Tickets)))
            .OrderBy(line => line.Hour)];
    }

    /// <summary>Fusionne les zones par code ; le libellé est celui du poste le plus chargé.</summary>
    public static IReadOnlyList<AreaAmount> MergeAreas(IEnumerable<AreaAmount> lines)
    {
        // The key is normalised but the shown text is the raw area of the busiest line, so "north
        // " and "NORTH" merge under whichever spelling carried more sales.
        return [.. lines.GroupBy(line => NormalizeCode(line.Area)).Select(group => new AreaAmount(
                LabelOf(group, line => line.Ttc, line => line.Area), group.Sum(line => line.Ttc),
                group.Sum(line => line.Tickets), group.Sum(line => line.Guests)))
            .OrderByDescending(line => line.Ttc)];
    }

    /// <summary>Fusionne les utilisateurs par identifiant ; le libellé est celui du poste le plus chargé.</summary>
    public static IReadOnlyList<UserAmount> MergeUsers(IEnumerable<UserAmount> lines)
    {
        // Logins differing only in case or spaces are treated as one user.
        return [.. lines.GroupBy(line => NormalizeCode(line.Login)).Select(group => new UserAmount(
                LabelOf(group, line => line.Collected, line => line.Login), group.Sum(line => line.Collected),
                group.Sum(line => line.Tips)))
            .OrderByDescending(line => line.Collected)];
    }

    /// <summary>Code normalisé d&apos;un support, d&apos;un type de vente ou d&apos;un article.</summary>
    public static string NormalizeCode(string? code) => (code ?? string.Empty).Trim().ToUpperInvariant();

    /// <summary>Fusionne les supports par code, en additionnant montants et volumes.</summary>
    public static IReadOnlyList<PaymentAmount> MergePayments(IEnumerable<PaymentAmount> lines)
    {
        return [.. lines.GroupBy(line => NormalizeCode(line.Code))
            .Select(group => new PaymentAmount(
                group.Key,
                LabelOf(group, line => line.Collected, line => line.Label),
                group.Sum(line => line.Collected),
                group.Sum(line => line.Count)))
            .OrderByDescending(line => line.Collected)];
    }

    /// <summary>Fusionne les déclarations par support.</summary>
    public static IReadOnlyList<DeclaredPayment> MergeDeclared(IEnumerable<DeclaredPayment> lines)
    {
        // Declared amounts are listed by code rather than by amount, and the label follows the
        // reported amount, not the declared one.
        return [.. lines.GroupBy(line => NormalizeCode(line.Code))
            .Select(group => new DeclaredPayment(
                group.Key,
                LabelOf(group, line => line.Reported, line => line.Label),
                group.Sum(line => line.Declared),
                group.Sum(line => line.Reported)))
            .OrderBy(line => line.Code, StringComparer.Ordinal)];
    }

    /// <summary>Fusionne les types de vente, en additionnant montants et tickets.</summary>
    public static IReadOnlyList<SalesTypeAmount> MergeSalesTypes(IEnumerable<SalesTypeAmount> lines)
    {
        return [.. lines.GroupBy(line => NormalizeCode(line.Key))
            .Select(group => new SalesTypeAmount(
                group.Key,
                LabelOf(group, line => line.Ttc, line => line.Label),
                group.Sum(line => line.Ttc),
                group.Sum(line => line.Tickets)))
            .OrderByDescending(line => line.Ttc)];
    }

    /// <summary>Fusionne les lignes de TVA par couple taux-code.</summary>
    public static IReadOnlyList<VatLine> MergeVat(IEnumerable<VatLine> lines)
    {
        // Two lines merge only when both rate and normalised code match; the same code at two
        // rates stays as two lines.
        return [.. lines.GroupBy(line => (line.Rate, Code: NormalizeCode(line.Code)))
            .Select(group => new VatLine(group.Key.Rate, group.Key.Code,
                group.Sum(line => line.BaseHt), group.Sum(line => line.Vat), group.Sum(line => line.Ttc)))
            .OrderBy(line => line.Rate).ThenBy(line => line.Code, StringComparer.Ordinal)];
    }

    /// <summary>
    /// Fusionne les articles entre sites. Les articles sans identifiant ne sont pas
    /// fusionnés et sont rendus à part.
    /// </summary>
    public static (IReadOnlyList<ProductAmount> Identified, IReadOnlyList<ProductAmount> Unidentified) MergeProducts(
        IEnumerable<ProductAmount> lines)
    {
        // Read once so the two filters below do not enumerate the source twice.
        var rows = lines.ToArray();

        // Product identifiers match ignoring case and surrounding spaces, and the group key is the
        // trimmed identifier of the first line seen, so the exported casing depends on site order.
        var identified = rows.Where(line => !string.IsNullOrWhiteSpace(line.ProductId))
            .GroupBy(line => line.ProductId!.Trim(), StringComparer.OrdinalIgnoreCase)
            .Select(group => new ProductAmount(
                group.Key,
                LabelOf(group, line => line.Ttc, line => line.Label),
                group.Sum(line => line.Quantity),
                group.Sum(line => line.Ttc)))
            .OrderByDescending(line => line.Ttc)
            .ToArray();
        // Unidentified lines keep their original quantity, amount and label; two of them with the
        // same label stay separate.
        var unidentified = rows.Where(line => string.IsNullOrWhiteSpace(line.ProductId))
            .OrderByDescending(line => line.Ttc)
            .ToArray();
        return (identified, unidentified);
    }

    /// <summary>Premier libellé non vide, en partant du poste au montant le plus élevé.</summary>
    private static string LabelOf<T>(IEnumerable<T> group, Func<T, decimal> weight, Func<T, string> label)
        => group.OrderByDescending(weight).Select(label)
            .FirstOrDefault(text => !string.IsNullOrWhiteSpace(text)) ?? string.Empty;
}
