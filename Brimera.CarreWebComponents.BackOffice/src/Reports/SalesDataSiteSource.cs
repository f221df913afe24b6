/*
 * Reads one site's report over that site's API, wrapped so that writes are refused. A period with
 * monthly lines asks for month summaries of a single window. Any other period asks for sales data,
 * with each part of it asked for only when the report's sections need it. A failed or empty answer
 * becomes an error report; exceptions are not caught here and reach the caller.
 */
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// Le bilan d'un site lu par son API, en lecture seule : ses données de vente sur la période
/// (<c>/SalesData/Current</c>), ou, sur une période trop longue pour le détail, ses résumés
/// mensuels (<c>/Stat/MonthSummaries</c>).
/// </summary>
public sealed class SalesDataSiteSource(IBackOfficeStoreApi storeApi) : ISiteReportSource
{
    private const string Currency = "EUR";

    public async Task<SiteReport> ReadAsync(UserStore store, string name, ReportPeriod period, ReportSections sections,
        CancellationToken cancellationToken)
    {
        // No route list is given, so every read route passes and only PUT and DELETE are refused.
        var api = new ReadOnlyUniversalApi(storeApi.ForStore(store));
        if (period.UseMonthlyLines)
        {
            // The summaries window ends on its last day included, one day before the exclusive
            // end; for example, January 1 to February 1 exclusive becomes January 1 to January 31.
            var filter = new MonthSummariesFilter
            {
                Windows = [new DateWindow { BeginDate = period.Begin, EndDate = period.EndExclusive.AddDays(-1) }],
                WithHours = true,
                WithSalesTypes = true,
                WithPayments = sections.HasFlag(ReportSections.Payments),
                WithProducts = sections.HasFlag(ReportSections.Products),
            };
            // The positional arguments are the content type, "app/json", and the response content
            // type, "gzip".
            ApiResult<MonthSummariesResult> summaries = await api.ExecutePost<MonthSummariesResult>(
                "/Stat/MonthSummaries", filter, "app/json", "gzip", cancellationToken: cancellationToken);
            // Only the first window returned is mapped. A success with no window counts as a
            // failure, possibly without a message.
            return summaries is { IsSuccess: true, Data.Windows: [var window, ..] }
                ? SalesDataMapper.MapSummary(store.PosId, name, Currency, window)
                : Failed(store, name, summaries?.ErrorMessage);
        }

        // Detail lines serve totals, VAT and products alike; for example, Payments with Vat asks
        // for detail and cash-in lines but no header lines.
        bool details = (sections & (ReportSections.Totals | ReportSections.Vat | ReportSections.Products)) != 0;
        ApiResult<SalesDataResult> result = await api.ExecutePost<SalesDataResult>("/SalesData/Current", new SalesDataFilter
        {
            ClosedBeginDate = period.Begin,
            ClosedEndDate = period.EndExclusive,
            WithSalesHeaderLines = sections.HasFlag(ReportSections.Totals),
            WithSalesDetailLines = details,
            WithCashInSalesOrderLines = sections.HasFlag(ReportSections.Payments),
        }, cancellationToken: cancellationToken);
        // A failed call or one with no data gives an error report carrying the API's message.
        if (result is not { IsSuccess: true, Data: { } data })
            return Failed(store, name, result?.ErrorMessage);
        // The current view counts only the open service, not what a Z report already closed.
        if (period.Kind == ReportPeriodKind.Current)
            data = SalesDataMapper.OpenService(data);
        return SalesDataMapper.Map(store.PosId, name, Currency, data, sections);
    }

    /// <summary>
    /// Marked as an error rather than a timeout, so the report shows that the site did answer, but
    /// with an error.
    /// </summary>
    private static SiteReport Failed(UserStore store, string name, string? message) =>
        new(store.PosId, name, Currency, SiteState.Error, message) { Failure = SiteFailure.Error };
}
