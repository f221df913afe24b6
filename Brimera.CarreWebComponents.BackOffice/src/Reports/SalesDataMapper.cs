/*
 * Turns sales module outputs into a SiteReport. Map starts from an empty Ok report and, for each
 * ReportSections flag set, adds fields through a `with` copy; MapSummary converts a precomputed
 * window summary and MapDeclared converts cash control lines. Detail lines pass through
 * CountedDetails and then RevenueDetails before the per-day tax breakdowns, and grouping is
 * delegated to ReportConsolidation. OpenService filters the same SalesDataResult in place, so
 * applying it before Map limits the report to lines without a report number.
 */
using System.Linq;
using Brimera.CarreWebComponents.BackOffice.ZReports;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services;
using Brimera.Objects.Services.Models;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>Normalized per-module outputs → SiteReport.</summary>
public static class SalesDataMapper
{
    /// <summary>
    /// A null sequence counts as empty. The payment type serves as both key and label, with null
    /// becoming an empty string, before ReportConsolidation merges duplicates.
    /// </summary>
    public static IReadOnlyList<DeclaredPayment> MapDeclared(IEnumerable<CashInCashControlLine>? lines)
        => ReportConsolidation.MergeDeclared(
            (lines ?? [])
                .Select(line => new DeclaredPayment(line.PaymentType ?? string.Empty, line.PaymentType ?? string.Empty, line.Value, line.ReportValue)));

    /// <summary>
    /// Hour rows with zero count and zero TTC are dropped before merging, and blank product codes
    /// become null so those products carry only a label.
    /// </summary>
    public static SiteReport MapSummary(string posId, string name, string currency, WindowSummary window)
        => new(posId, name, currency, SiteState.Ok, null)
        {
            Totals = new SiteTotals(window.Total.Ttc, window.Total.Ht, window.Total.Vat, window.Total.Tickets, window.Total.Guests, window.Total.Discount),
            Payments = ReportConsolidation.MergePayments(window.Payments.Select(line => new PaymentAmount(line.Name ?? string.Empty, line.Name ?? string.Empty, line.Ttc, line.Count))),
            SalesTypes = ReportConsolidation.MergeSalesTypes(window.SalesTypes.Select(line => new SalesTypeAmount(line.Name ?? string.Empty, line.Name ?? string.Empty, line.Ttc, line.Count))),
            Hours = ReportConsolidation.MergeHours(window.Hours.Where(line => line.Count > 0 || line.Ttc != 0).Select(line => new HourAmount(line.Hour, line.Ttc, line.Count))),
            Products = [.. window.Products.Select(line => new ProductAmount(string.IsNullOrWhiteSpace(line.Code) ? null : line.Code, line.Label ?? string.Empty, (decimal)line.Qty, line.Ttc))]
        };

    /// <summary>
    /// Sections whose flag is absent keep the values the SiteReport constructor gives them.
    /// </summary>
    public static SiteReport Map(string posId, string name, string currency, SalesDataResult data, ReportSections sections)
    {
        var report = new SiteReport(posId, name, currency, SiteState.Ok, null);
        // These unfiltered detail lines feed only the Products section and the useDetails test;
        // the other sections re-read the data through CountedDetails.
        var details = data.SalesDetailLines ?? [];

        if (sections.HasFlag(ReportSections.Totals))
        {
            // Lost or cancelled orders are left out, and the remaining headers supply TTC,
            // tickets, guests, hours and areas.
            var headers = (data.SalesHeaderLines ?? []).Where(header => !header.IsLost && header.CancelledDate is null).ToArray();
            var useDetails = details.Any();
            // When any detail exists, HT and VAT come from the per-day tax breakdown of revenue
            // details, while TTC stays the header sum; with no details, all three are header sums.
            // Discount is fixed at 0.
            var breakdown = useDetails ? DailyTaxHelper.Total(SumOfDays(RevenueDetails(data))) : null;

            // Without details, sales types are grouped by normalized code, labelled with the first
            // non-blank name and ordered by TTC, highest first.
            report = report with
            {
                Totals = new SiteTotals(
                    headers.Sum(header => header.TotalDue),
                    breakdown?.AmountExcludingTax ?? headers.Sum(header => header.TotalTaxExcluded),
                    breakdown?.TaxAmount ?? headers.Sum(header => header.TotalTaxAmount),
                    headers.Sum(header => header.Count),
                    headers.Sum(header => header.TotalGuestCount),
                    0m),
                SalesTypes = useDetails
                    ? [.. ZBreakdownBuilder.RevenuePerSalesType(CountedDetails(data))
                        .Select(row => new SalesTypeAmount(row.Key, row.Label, row.Ttc, (int)row.Count))]
                    : [.. headers.GroupBy(header => ReportConsolidation.NormalizeCode(header.SalesTypeName))
                        .Select(group => new SalesTypeAmount(
                            group.Key,
                            group.Select(header => header.SalesTypeName).FirstOrDefault(text => !string.IsNullOrWhiteSpace(text)) ?? string.Empty,
                            group.Sum(header => header.TotalDue),
                            group.Sum(header => header.Count)))
                        .OrderByDescending(line => line.Ttc)],
                Hours = ReportConsolidation.MergeHours(headers.Select(header => new HourAmount(header.CreatedDate.Hour, header.TotalDue, header.Count))),
                Areas = ReportConsolidation.MergeAreas(headers.Select(header => new AreaAmount(header.Area ?? string.Empty, header.TotalDue, header.Count, header.TotalGuestCount)))
            };
        }

        // Each cash-in line counts as one payment, and users are merged per login with their value
        // and tip.
        if (sections.HasFlag(ReportSections.Payments))
        {
            var payments = data.CashInSalesOrderLines ?? [];
            report = report with
            {
                Payments = ReportConsolidation.MergePayments(payments.Select(line => new PaymentAmount(line.PaymentType ?? string.Empty, line.PaymentType ?? string.Empty, line.Value, 1))),
                Users = ReportConsolidation.MergeUsers(payments.Select(line => new UserAmount(line.CreateUserLogin ?? string.Empty, line.Value, line.TipValue)))
            };
        }

        if (sections.HasFlag(ReportSections.Vat))
        {
            // VAT reads the revenue details directly, so it does not depend on the Totals flag.
            report = report with { Vat = VatOf(RevenueDetails(data)) };
        }

        if (sections.HasFlag(ReportSections.Products))
        {
            // MergeProducts returns two lists, and the report puts the unpaid products before the
            // paid ones.
            var (unpaid, paid) = ReportConsolidation.MergeProducts(
                details.Select(line => new ProductAmount(line.ProductId, line.Name ?? string.Empty, (decimal)line.Qty, line.TotalDue)));
            report = report with { Products = [.. unpaid, .. paid] };
        }

        return report;
    }

    /// <summary>OpenService counts only the current (unreported) cycle.</summary>
    public static SalesDataResult OpenService(SalesDataResult data)
    {
        // The passed object itself is changed and returned. A null collection stays null, and a
        // line is kept only if its ReportNumber is null or empty.
        data.SalesHeaderLines = data.SalesHeaderLines?.Where(line => string.IsNullOrEmpty(line.ReportNumber)).ToArray();
        data.SalesDetailLines = data.SalesDetailLines?.Where(line => string.IsNullOrEmpty(line.ReportNumber)).ToArray();
        data.CashInSalesOrderLines = data.CashInSalesOrderLines?.Where(line => string.IsNullOrEmpty(line.ReportNumber)).ToArray();
        data.LostSalesHeaderLines = data.LostSalesHeaderLines?.Where(line => string.IsNullOrEmpty(line.ReportNumber)).ToArray();
        data.CancellesSalesOrderHeaderLines = data.CancellesSalesOrderHeaderLines?.Where(line => string.IsNullOrEmpty(line.ReportNumber)).ToArray();
        data.LostSalesDetailLines = data.LostSalesDetailLines?.Where(line => string.IsNullOrEmpty(line.ReportNumber)).ToArray();
        data.CancelledSalesDetailLines = data.CancelledSalesDetailLines?.Where(line => string.IsNullOrEmpty(line.ReportNumber)).ToArray();
        return data;
    }

    /// <summary>Detail lines that are not cancelled themselves and whose order was neither lost nor cancelled.</summary>
    private static List<SalesDetailLine> CountedDetails(SalesDataResult data)
    {
        // These are the order IDs of lost or cancelled headers, matched case-insensitively: a lost
        // header "A1" excludes detail lines with order "a1". Empty IDs are skipped.
        var excluded = (data.SalesHeaderLines ?? [])
            .Where(header => header.IsLost || header.CancelledDate is not null)
            .Select(header => header.SalesOrderId)
            .Where(id => !string.IsNullOrEmpty(id))
            .ToHashSet(StringComparer.OrdinalIgnoreCase)!;

        // A detail with no order ID looks up an empty string, which the set never holds, so the
        // line is kept unless it is cancelled itself.
        return (data.SalesDetailLines ?? []).Where(line => line.CancelledDate is null && !excluded.Contains(line.SalesOrderId ?? string.Empty)).ToList();
    }

    /// <summary>
    /// Narrows the counted details to those TotalSalesReportModel.IsRevenue accepts.
    /// </summary>
    private static List<SalesDetailLine> RevenueDetails(SalesDataResult data)
        => CountedDetails(data).Where(TotalSalesReportModel.IsRevenue).ToList();

    /// <summary>
    /// An unset ArchivedDate falls back to ClosedDate, and the time of day is dropped so lines
    /// group by calendar day.
    /// </summary>
    private static DateTime ActivityDay(SalesDetailLine line)
        => (line.ArchivedDate == default ? line.ClosedDate : line.ArchivedDate).Date;

    private static List<TaxBreakdownLine> SumOfDays(IEnumerable<SalesDetailLine> lines)
        => DailyTaxHelper.SumOfDays(lines.Select(line => new DailyTaxAmount { Day = ActivityDay(line), TaxRate = line.TaxRate, AmountTtc = line.TotalDue }), false);

    private static IReadOnlyList<VatLine> VatOf(IReadOnlyList<SalesDetailLine> lines)
    {
        // Maps each rounded rate to the tax code with the largest TotalDue sum. For example, at
        // rate 20, code A with 100 beats code B with 30. On a tie the code met first wins, because
        // OrderByDescending keeps input order.
        var codes = lines
            .GroupBy(line => RateKey(line.TaxRate))
            .ToDictionary(
                group => group.Key,
                group => group.GroupBy(line => line.TaxCode ?? string.Empty)
                    .OrderByDescending(code => code.Sum(line => line.TotalDue))
                    .First().Key);

        // Each VAT line takes the tax code that carries the most TTC among lines at that rate, so
        // a rate mixing two codes shows one. The lookup goes through RateKey so a rate with float
        // noise still finds its code, and it falls back to an empty code.
        return [.. SumOfDays(lines)
            .Select(line => new VatLine((decimal)line.TaxRate, codes.GetValueOrDefault(line.TaxRate, string.Empty), line.AmountExcludingTax, line.TaxAmount, line.AmountTtc))];
    }

    // Raw double keys would leak float noise (20.000000000000004 vs 20.) that defeats key dictionaries.
    internal static double RateKey(double rate) => (double)Math.Round((decimal)rate, 9);
}
