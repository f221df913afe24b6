/*
 * Fetches the RFE compliance DTO with a single GET, going through a generic SendAsync helper that
 * takes the HTTP method as a parameter.
 */
namespace RenriLia.Plus.ApiClient;

using RenriLia.Plus.Contracts.Compliance;

/// <summary>
/// Client HTTP RFE côté <b>consultation pure</b> (<c>GET api/v1/compliance/rfe</c>). Les
/// requêtes sont créées via le <see cref="IRenriLiaPlusApiRequestContext"/>.
/// </summary>
public sealed class RfeComplianceApiService : IRfeComplianceApiService
{
	private HttpClient _Http;
	private IRenriLiaPlusApiRequestContext _RequestContext;

	public RfeComplianceApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
	{
		_Http = http;
		_RequestContext = requestContext;
	}

	public Task<RfeComplianceDto> GetAsync(CancellationToken cancellationToken = default)
		=> SendAsync<RfeComplianceDto>(HttpMethod.Get, "api/v1/compliance/rfe", cancellationToken);

	/// <summary>
	/// Builds the request from the given method and URI and hands the response to
	/// ReadRequiredAsync; its only caller, GetAsync, always passes GET.
	/// </summary>
	private async Task<T> SendAsync<T>(HttpMethod method, string uri, CancellationToken cancellationToken)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, uri);
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
	}
}
