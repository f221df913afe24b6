/*
 * Calls the POS session endpoints: login, bootstrap, current session and logout. Each method gets
 * its HttpRequestMessage from the injected request context, sends it through the shared
 * HttpClient, and hands the response to RenriLiaPlusApiResponseReader. The using declarations
 * dispose the request and response only after that read finishes. Only the current-session call
 * inspects a status itself, turning 401 into null instead of passing it to the reader.
 */
namespace RenriLia.Plus.ApiClient;

using System.Net;
using System.Net.Http.Json;
using RenriLia.Plus.Contracts.Auth;

public sealed class PosSessionAuthApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext) : IPosSessionAuthApiService
{
	private readonly HttpClient _Http = http;
	private readonly IRenriLiaPlusApiRequestContext _RequestContext = requestContext;

	public async Task<PosSessionDto> LoginAsync(PosSessionLoginRequest loginRequest, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/auth/login");
		// The login DTO is sent as the JSON body of the POST.
		request.Content = JsonContent.Create(loginRequest);
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<PosSessionDto>(response, cancellationToken);
	}

	public async Task<PosSessionBootstrapDto> GetBootstrapAsync(CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, "api/auth/bootstrap");
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<PosSessionBootstrapDto>(response, cancellationToken);
	}

	public async Task<PosSessionDto?> GetCurrentSessionAsync(CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, "api/auth/session");
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		// A 401 is returned as null before the reader sees the response. Every other status,
		// success or failure, goes on to ReadRequiredAsync.
		if (response.StatusCode == HttpStatusCode.Unauthorized)
			return null;

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<PosSessionDto>(response, cancellationToken);
	}

	public async Task LogoutAsync(CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/auth/logout");
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		// Logout reads no result, so the response is only passed to EnsureSuccessAsync.
		await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);
	}
}
