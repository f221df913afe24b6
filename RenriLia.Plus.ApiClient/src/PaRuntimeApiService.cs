/*
 * Client for the Pennylane runtime routes: status, OAuth connect, connection test, disconnect,
 * overview and a test deposit. Every method is bodiless and returns a typed DTO through the
 * private generic SendAsync. SendAsync creates a tenant-scoped request, sends it and reads the
 * required result with the shared response reader.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriLia.Plus.Contracts.Pa;

namespace RenriLia.Plus.ApiClient;

public sealed class PaRuntimeApiService : IPaRuntimeApiService
{
    private const string BaseRoute = "api/v1/pa/pennylane";
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public PaRuntimeApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public Task<PaRuntimeStatusDto> GetStatusAsync(CancellationToken cancellationToken = default)
    {
        return SendAsync<PaRuntimeStatusDto>(HttpMethod.Get, "api/v1/pa/pennylane/status", cancellationToken);
    }

    public Task<PaRuntimeConnectDto> ConnectAsync(CancellationToken cancellationToken = default)
    {
        // Connect is a GET. The server returns a PaRuntimeConnectDto rather than performing the
        // connection through this call.
        return SendAsync<PaRuntimeConnectDto>(HttpMethod.Get, "api/v1/pa/pennylane/oauth/connect", cancellationToken);
    }

    public Task<PaRuntimeStatusDto> TestConnectionAsync(CancellationToken cancellationToken = default)
    {
        // State-changing actions such as the test, disconnect and test deposit use POST, while
        // reads use GET.
        return SendAsync<PaRuntimeStatusDto>(HttpMethod.Post, "api/v1/pa/pennylane/test-connection", cancellationToken);
    }

    public Task<PaRuntimeStatusDto> DisconnectAsync(CancellationToken cancellationToken = default)
    {
        return SendAsync<PaRuntimeStatusDto>(HttpMethod.Post, "api/v1/pa/pennylane/disconnect", cancellationToken);
    }

    public Task<PaRuntimeOverviewDto> GetOverviewAsync(CancellationToken cancellationToken = default)
    {
        return SendAsync<PaRuntimeOverviewDto>(HttpMethod.Get, "api/v1/pa/pennylane/overview", cancellationToken);
    }

    public Task<PaTestDepositResultDto> TestDepositAsync(CancellationToken cancellationToken = default)
    {
        return SendAsync<PaTestDepositResultDto>(HttpMethod.Post, "api/v1/pa/pennylane/test-deposit", cancellationToken);
    }

    /// <summary>
    /// Has no body parameter, so none of these calls can send content.
    /// </summary>
    private async Task<T> SendAsync<T>(HttpMethod method, string requestUri, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, requestUri);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        // Awaited inside the method so the response is still undisposed while it is read.
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
    }
}
