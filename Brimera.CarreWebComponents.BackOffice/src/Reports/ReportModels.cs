namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// One result per outlet; every breakdown list defaults to empty so it can be enumerated without
/// null checks.
/// </summary>
public sealed record SiteReport(
    string PosId,
    string Name,
    string Currency,
    SiteState State,
    string Message = null)
{
    /// <summary>
    /// Defaults to None, so a site built without an explicit failure reports none.
    /// </summary>
    public SiteFailure Failure { get; init; } = SiteFailure.None;
    // Acquisition off for the configured period; the guest analyses are not requested.
    public bool GuestsVisible { get; init; } = true;

    // Acquisition off: no analyses, the column does not exist at all. Acquisition on for every
    // displayed site but nothing to show yet (no data loaded): the column is kept.
    public static bool ShowGuestsColumn(System.Collections.Generic.IEnumerable<SiteReport> sites)
    {
        // Only sites that have loaded totals are considered, so a site with no data cannot hide
        // the column for the others.
        var measured = sites.Where(site => site.Totals != null).ToList();
        // With no measured site the column is kept; otherwise one measured site with guests
        // visible is enough to show it.
        return measured.Count == 0 || measured.Any(site => site.GuestsVisible);
    }
    /// <summary>
    /// Empty by default, which means no days are missing rather than unknown.
    /// </summary>
    public IReadOnlyList<DateOnly> MissingDays { get; init; } = Array.Empty<DateOnly>();
    public SiteTotals Totals { get; init; }
    public IReadOnlyList<SalesTypeAmount> SalesTypes { get; init; } = Array.Empty<SalesTypeAmount>();
    public IReadOnlyList<PaymentAmount> Payments { get; init; } = Array.Empty<PaymentAmount>();
    public IReadOnlyList<DeclaredPayment> Declared { get; init; } = Array.Empty<DeclaredPayment>();
    public IReadOnlyList<VatLine> Vat { get; init; } = Array.Empty<VatLine>();
    // Facturation analyst: ventilation by product, by hour, by station, by operator.
    public IReadOnlyList<ProductAmount> Products { get; init; } = Array.Empty<ProductAmount>();
    public IReadOnlyList<HourAmount> Hours { get; init; } = Array.Empty<HourAmount>();
    public IReadOnlyList<AreaAmount> Areas { get; init; } = Array.Empty<AreaAmount>();
    public IReadOnlyList<UserAmount> Users { get; init; } = Array.Empty<UserAmount>();

    /// <summary>
    /// Only Ok and Partial sites add to the consolidation; every other state is left out of the
    /// totals.
    /// </summary>
    public bool Contributes => State is SiteState.Ok or SiteState.Partial;
}

public sealed record ConsolidatedReport(
    int SitesExpected,
    int SitesIncluded,
    IReadOnlyList<SiteReport> MissingSites,
    IReadOnlyList<SiteReport> PartialSites,
    IReadOnlyList<string> Currencies)
{
    /// <summary>
    /// Zero or one currency can be summed; two or more currencies cannot be merged into a single
    /// total.
    /// </summary>
    public bool IsConsolidable => Currencies.Count <= 1;
    /// <summary>
    /// Partial sites do not make the report incomplete; only sites listed as missing do.
    /// </summary>
    public bool IsComplete => MissingSites.Count == 0;

    public SiteTotals Totals { get; init; }
    public IReadOnlyList<SalesTypeAmount> SalesTypes { get; init; } = Array.Empty<SalesTypeAmount>();
    public IReadOnlyList<PaymentAmount> Payments { get; init; } = Array.Empty<PaymentAmount>();
    public IReadOnlyList<DeclaredPayment> Declared { get; init; } = Array.Empty<DeclaredPayment>();
    public IReadOnlyList<VatLine> Vat { get; init; } = Array.Empty<VatLine>();
    public IReadOnlyList<ProductAmount> Products { get; init; } = Array.Empty<ProductAmount>();
    // Volume per product whose catalog id is unknown to this back office. Shown
    // separately so an id collision cannot blend two distinct articles together.
    public IReadOnlyList<ProductAmount> UnidentifiedProducts { get; init; } = Array.Empty<ProductAmount>();
    public IReadOnlyList<HourAmount> Hours { get; init; } = Array.Empty<HourAmount>();
    public IReadOnlyList<AreaAmount> Areas { get; init; } = Array.Empty<AreaAmount>();
    public IReadOnlyList<UserAmount> Users { get; init; } = Array.Empty<UserAmount>();
}
