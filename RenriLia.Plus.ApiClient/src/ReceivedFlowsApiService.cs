/*
 * Reads received flows and records decisions on them, all under one base route. Searches and
 * single reads go through the private SendAsync GET helper. DecideAsync posts a decision as JSON
 * and, on a non-success status, throws an HttpRequestException whose message ReadTitleAsync
 * extracts from the error body. GetDocumentPath only builds a relative path and sends nothing.
 */
namespace RenriLia.Plus.ApiClient;

using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using RenriLia.Plus.Contracts.Pa;

public sealed class ReceivedFlowsApiService : IReceivedFlowsApiService
{
	private const string BaseRoute = "api/v1/received-flows";

	private readonly HttpClient _Http;
	private readonly IRenriLiaPlusApiRequestContext _RequestContext;

	public ReceivedFlowsApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
	{
		_Http = http;
		_RequestContext = requestContext;
	}

	/// <summary>
	/// Direction comes last so older positional callers still compile; it defaults to In. The
	/// enum is written by name, for example "In", not as a number.
	/// </summary>
	public Task<ReceivedFlowPageDto> SearchAsync(DateTimeOffset updatedAfter, DateTimeOffset updatedBefore, string? cursor = null, CancellationToken cancellationToken = default, ReceivedFlowDirection direction = ReceivedFlowDirection.In)
	{
		// Both bounds pass through FormatDate, and the direction is always present, so the query
		// carries all three parameters on every search.
		string uri = $"{BaseRoute}?updatedAfter={FormatDate(updatedAfter)}&updatedBefore={FormatDate(updatedBefore)}&direction={direction}";
		// A null or empty cursor leaves the cursor parameter out of the query entirely; any other
		// value is escaped and appended.
		if (!string.IsNullOrEmpty(cursor))
			uri += $"&cursor={Uri.EscapeDataString(cursor)}";
		return SendAsync<ReceivedFlowPageDto>(uri, cancellationToken);
	}

	public Task<ReceivedFlowDto> GetAsync(string flowId, CancellationToken cancellationToken = default)
		=> SendAsync<ReceivedFlowDto>($"{BaseRoute}/{Uri.EscapeDataString(flowId)}", cancellationToken);

	public async Task<ReceivedFlowDecisionResultDto> DecideAsync(string flowId, ReceivedFlowDecisionRequest request, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage message = _RequestContext.CreateTenantRequest(HttpMethod.Post, $"{BaseRoute}/{Uri.EscapeDataString(flowId)}/decision");
		message.Content = JsonContent.Create(request);
		using HttpResponseMessage response = await _Http.SendAsync(message, cancellationToken);
		// The status is checked here, before ReadRequiredAsync, so a failed decision surfaces with
		// the API's title text and the response status code.
		if (!response.IsSuccessStatusCode)
			throw new HttpRequestException(await ReadTitleAsync(response, cancellationToken), null, response.StatusCode);
		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<ReceivedFlowDecisionResultDto>(response, cancellationToken);
	}

	/// <summary>
	/// Builds an error message from a failed response. It uses the JSON title when present and
	/// non-empty, otherwise the raw body. A blank body falls back to a message with the status
	/// code, such as "Erreur API : 409." for a 409.
	/// </summary>
	private static async Task<string> ReadTitleAsync(HttpResponseMessage response, CancellationToken cancellationToken)
	{
		string body = await response.Content.ReadAsStringAsync(cancellationToken);
		// A body that is not valid JSON raises JsonException, which is swallowed so that the
		// raw-body message below is used instead.
		try
		{
			using var document = JsonDocument.Parse(body);
			if (document.RootElement.TryGetProperty("title", out var value) && value.GetString() is { Length: > 0 } title)
				return title;
		}
		catch (JsonException)
		{
		}

		return string.IsNullOrWhiteSpace(body) ? $"Erreur API : {(int)response.StatusCode}." : body;
	}

	/// <summary>
	/// Returns only the relative path of a flow's document, which callers send themselves. The id
	/// is escaped so that an id such as a/b stays a single segment, a%2Fb.
	/// </summary>
	public string GetDocumentPath(string flowId)
		=> $"{BaseRoute}/{Uri.EscapeDataString(flowId)}/document";

	private async Task<T> SendAsync<T>(string uri, CancellationToken cancellationToken)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, uri);
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
	}

	/// <summary>
	/// The round-trip format O keeps fractional seconds and the offset. Escaping turns an offset
	/// such as +02:00 into %2B02%3A00, so the plus is not read as a space.
	/// </summary>
	private static string FormatDate(DateTimeOffset value)
		=> Uri.EscapeDataString(value.ToString("O", CultureInfo.InvariantCulture));
}
