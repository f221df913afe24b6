using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// "Sales data" section of the Z Correction: the reference figures the cash
/// must match (VAT-rate breakdown, archived chart breakdown, archived cash-in
/// per user).
/// </summary>
[Authorize]
public partial class ZSalesData : ComponentBase
{
    /// <summary>
    /// Localizer keys come from ZReportsText; adjustment labels reuse the entry key, so each key in
    /// AdjustmentRows needs a matching resource.
    /// </summary>
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Full Z figures; null tax lines simply yield no VAT row.</summary>
    [Parameter, EditorRequired] public CashDrawerReportResult Report { get; set; } = null!;

    /// <summary>Archived per-machine/category/seller/product/area breakdown (PER_*).</summary>
    [Parameter] public ZBreakdown? Breakdown { get; set; }

    /// <summary>Reason the archived breakdown could not be computed (e.g. TEXT_TOO_MANY_ORDERS), or null.</summary>
    [Parameter] public string? SalesError { get; set; }

    /// <summary>True when the figures come from the archived Z report.</summary>
    [Parameter] public bool IsArchived { get; set; }

    /// <summary>Read-only archived cash-in per person. Null/empty for live ends or before load.</summary>
    [Parameter] public IReadOnlyList<CashInSalesOrderLine>? CashInPerUser { get; set; }

    /// <summary>Opens the Z's cash-in lines; the host wires the dialog.</summary>
    [Parameter] public EventCallback OnShowCashInLines { get; set; }

    /// <summary>Opens the Z's ticket strip; the host wires the dialog.</summary>
    [Parameter] public EventCallback OnShowStrip { get; set; }

    /// <summary>
    /// Rebuilt on every render, since the markup calls it directly; rows follow the order of
    /// Report.TaxLines.
    /// </summary>
    private IReadOnlyList<ZRow> VatRows()
    {
        // Rows carry Count 0 because the VAT table is rendered with ShowCount false.
        var rows = new List<ZRow>();

        // Each VAT rate is labelled by its rate and tax code, with its
        // sub-breakdown: TTC = incl. taxes, HT = ex. taxes, and the tax amount.
        rows.AddRange(Report.TaxLines?.Select(tax => new ZRow(
            tax.TaxCode ?? string.Empty,
            $"{(tax.TaxRate * 100).ToString("0.##", System.Globalization.CultureInfo.CurrentCulture)} % {tax.TaxCode}".Trim(),
            0m,
            tax.AllTaxesIncluded,
            tax.ExcludingTax,
            tax.TaxAmount)) ?? []);

        // With null TaxLines the list is empty, and the table gets no rows rather than a null.
        return rows;
    }

    /// <summary>
    /// CZ-only adjustments, each shown as an informational row carrying its
    /// count and TTC amount; the ExcludingTax/Tax sub-breakdown stays zero
    /// because they are TTC-only figures with no real tax split.
    /// Rows with neither a count nor an amount are left out.
    /// </summary>
    private IReadOnlyList<ZRow> AdjustmentRows(ZBreakdown breakdown)
    {
        (string Key, ZRow Row)[] entries =
        [
            ("Discounts", breakdown.Discounts),
            ("Offered", breakdown.Offered),
            ("Negative", breakdown.Negative),
            ("Cancelled", breakdown.Cancelled),
            ("CancelledLines", breakdown.CancelledLines),
            ("Lost", breakdown.Lost),
        ];

        // The entry order above fixes the display order of the adjustment rows.
        var rows = new List<ZRow>();
        rows.AddRange(entries
            .Where(entry => entry.Row.Count != 0m || entry.Row.Ttc != 0m)
            .Select(entry => new ZRow(entry.Key, L[entry.Key], entry.Row.Count, entry.Row.Ttc, 0m, 0m)));

        return rows;
    }

    /// <summary>
    /// Breakdown vs the Z-close figure gap (info only, CZ untouched), shown
    /// when the figures are not archived. Small gaps (&lt; 0,01) are rounding
    /// noise → nothing. Lost surfaced when present.
    /// </summary>
    private string GapNote()
    {
        // Archived figures come from the same Z, so no gap is reported; with no breakdown there is
        // nothing to compare.
        if (IsArchived || Breakdown is not { } breakdown)
        {
            return string.Empty;
        }

        // Positive means the breakdown exceeds the closing total due. Example: 1250.40 − 1250.00
        // gives a gap of 0.40.
        decimal gap = breakdown.Ttc - Report.SalesOrdersTotalDue;

        // Example: a gap of 0.004 in either direction is treated as rounding and shows no note.
        if (Math.Abs(gap) < 0.01m)
        {
            return string.Empty;
        }

        // Any positive Lost count switches to the longer message, which also gives the lost count
        // and its TTC amount.
        return breakdown.Lost.Count > 0m
            ? L["GapWithLost", Currency.Format(gap), breakdown.Lost.Count.ToString("N0", System.Globalization.CultureInfo.CurrentCulture), Currency.Format(breakdown.Lost.Ttc)]
            : L["Gap", Currency.Format(gap)];
    }
}
