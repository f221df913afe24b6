using System.Net.Http;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// The back office's sales statistics as the till's own server gives them (<see cref="StatApiService"/>): its month
/// lines and the month summaries of the windows asked, which it computes when asked (the "Pos" source). A failed
/// call throws, so the statistics page names the failure.
/// </summary>
public sealed class TillStatsSnapshotReader(StatApiService stats) : IStatsSnapshotReader
{
    public string SourceKey => "Pos";

    public bool ComputesOnDemand => true;

    public async Task<List<MonthSummaryLine>> InventoryAsync(CancellationToken cancellationToken = default) =>
        Data(await stats.GetMonthSummaryLinesAsync()).Months;

    public async Task<MonthSummariesResult> WindowsAsync(MonthSummariesFilter filter, CancellationToken cancellationToken = default) =>
        Data(await stats.GetMonthSummariesAsync(filter));

    public async Task RebuildAsync(DateWindow window, CancellationToken cancellationToken = default) =>
        Data(await stats.RebuildMonthSummariesAsync(window));

    private static T Data<T>(ApiResult<T> result) =>
        result.IsSuccess ? result.Data : throw new HttpRequestException(result.ErrorMessage, result.Exception);
}
