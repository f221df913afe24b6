/*
 * Client for the home dashboard routes. Every call goes through the tenant request context and the
 * shared response reader. The dashboard load and the merchant-identity sync both yield a
 * HomeDashboardDto through the private SendAsync. The currency lookup repeats the same steps
 * inline because it returns a different type.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriLia.Plus.Contracts.Home;

namespace RenriLia.Plus.ApiClient;

public sealed class HomeDashboardApiService : IHomeDashboardApiService
{
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public HomeDashboardApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public Task<HomeDashboardDto> GetDashboardAsync(CancellationToken cancellationToken = default)
    {
        // The query string is part of the constant route. Every dashboard load asks the server for
        // localOnly=true.
        const string route = "api/v1/homedashboard?localOnly=true";
        return SendAsync(HttpMethod.Get, route, cancellationToken);
    }

    /// <summary>
    /// Builds the request inline because the private SendAsync below is fixed to HomeDashboardDto.
    /// </summary>
    public async Task<EstablishmentCurrencyDto> GetCurrencyAsync(CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, "api/v1/homedashboard/currency");
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<EstablishmentCurrencyDto>(response, cancellationToken);
    }

    public Task<HomeDashboardDto> SyncMerchantIdentityAsync(CancellationToken cancellationToken = default)
    {
        // POST with no body. The refreshed dashboard comes back in the response.
        return SendAsync(HttpMethod.Post, "api/v1/homedashboard/merchant-identity/sync", cancellationToken);
    }

    /// <summary>
    /// Not generic and takes no body. It only serves the two calls that return HomeDashboardDto.
    /// </summary>
    private async Task<HomeDashboardDto> SendAsync(HttpMethod method, string requestUri, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, requestUri);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<HomeDashboardDto>(response, cancellationToken);
    }
}
