using Brimera.Objects.Api.Universal.Payloads;

namespace RenriLia.Plus.ApiClient;

public interface IStatsMonthsApiService
{
    /// <summary>
    /// Un MonthSummaryLine par mois des SalesPeriod (le temps du POS) — sert à la
    /// liste déroulante « du/au ».
    /// </summary>
    Task<List<MonthSummaryLine>> InventoryAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Fetches summaries for the months chosen in the filter, picked from the list InventoryAsync
    /// returns.
    /// </summary>
    Task<MonthSummariesResult> WindowsAsync(
        MonthSummariesFilter filter,
        CancellationToken cancellationToken = default);
}
