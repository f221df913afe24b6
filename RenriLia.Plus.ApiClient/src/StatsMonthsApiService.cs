/*
 * Fetches month summaries. InventoryAsync GETs the list of month lines with no parameters, while
 * WindowsAsync POSTs a MonthSummariesFilter as JSON and reads back a single MonthSummariesResult.
 * Both build their requests through the request context and pass the responses to
 * ReadRequiredAsync.
 */
namespace RenriLia.Plus.ApiClient;

using System.Net.Http.Json;
using Brimera.Objects.Api.Universal.Payloads;

/// <summary>
/// Client HTTP des résumés mensuels : inventaire des mois (<c>api/v1/stats/months</c>) et
/// fenêtres de mois (<c>api/v1/stats/months/windows</c>). Les requêtes sont créées via le
/// <see cref="IRenriLiaPlusApiRequestContext"/>.
/// </summary>
public sealed class StatsMonthsApiService : IStatsMonthsApiService
{
	private readonly HttpClient _Http;
	private readonly IRenriLiaPlusApiRequestContext _RequestContext;

	public StatsMonthsApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
	{
		_Http = http;
		_RequestContext = requestContext;
	}

	public async Task<List<MonthSummaryLine>> InventoryAsync(CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, "api/v1/stats/months");
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		// The response is deserialized straight into a mutable List, which is exactly what the
		// method returns.
		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<List<MonthSummaryLine>>(response, cancellationToken);
	}

	public async Task<MonthSummariesResult> WindowsAsync(MonthSummariesFilter filter, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/stats/months/windows");
		// The filter travels in the POST body, not in the query string.
		request.Content = JsonContent.Create(filter);
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<MonthSummariesResult>(response, cancellationToken);
	}
}
