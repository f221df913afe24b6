/*
 * Client for the merchant's PA configuration and its AFNOR and Pennylane-related actions. Each
 * method passes a verb, a route, an optional body and the expected result type to the generic
 * SendAsync. SendAsync makes a tenant request, adds a JSON body when one is given, sends it and
 * reads the typed result. The routes span two prefixes: reads and saves sit under the merchant
 * pa-config path, while the AFNOR connection test and disconnect sit under api/v1/pa/afnor.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriLia.Plus.Contracts.Pa;
using RenriLia.Plus.Contracts.Pennylane;

namespace RenriLia.Plus.ApiClient;

public sealed class MerchantPaConfigApiService : IMerchantPaConfigApiService
{
    /// <summary>
    /// Only the get and update calls use this constant. The AFNOR save and the signup link spell
    /// out longer routes under the same prefix.
    /// </summary>
    private const string BaseRoute = "api/v1/merchant/pa-config";
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public MerchantPaConfigApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public Task<MerchantPaConfigDto> GetConfigAsync(CancellationToken cancellationToken = default)
    {
        return SendAsync<MerchantPaConfigDto>(HttpMethod.Get, BaseRoute, null, cancellationToken);
    }

    public Task<MerchantPaConfigDto> UpdateConfigAsync(UpdateMerchantPaConfigRequest request, CancellationToken cancellationToken = default)
    {
        return SendAsync<MerchantPaConfigDto>(HttpMethod.Put, BaseRoute, request, cancellationToken);
    }

    public Task<MerchantPaConfigDto> SaveAfnorConfigAsync(UpdateAfnorPaConfigRequest request, CancellationToken cancellationToken = default)
    {
        // PUT to a sub-route. The whole merchant config comes back, not only the AFNOR part.
        return SendAsync<MerchantPaConfigDto>(HttpMethod.Put, "api/v1/merchant/pa-config/afnor", request, cancellationToken);
    }

    public Task<PaRuntimeStatusDto> TestAfnorConnectionAsync(CancellationToken cancellationToken = default)
    {
        // POST with no body. The result is a PaRuntimeStatusDto, not the merchant config.
        return SendAsync<PaRuntimeStatusDto>(HttpMethod.Post, "api/v1/pa/afnor/test-connection", null, cancellationToken);
    }

    public Task<PaRuntimeStatusDto> DisconnectAfnorAsync(CancellationToken cancellationToken = default)
    {
        return SendAsync<PaRuntimeStatusDto>(HttpMethod.Post, "api/v1/pa/afnor/disconnect", null, cancellationToken);
    }

    public Task<PennylaneSignupLinkDto> GetPennylaneSignupLinkAsync(CancellationToken cancellationToken = default)
    {
        // GET returning a signup link DTO for Pennylane. No body is sent.
        return SendAsync<PennylaneSignupLinkDto>(HttpMethod.Get, "api/v1/merchant/pa-config/pennylane-signup-link", null, cancellationToken);
    }

    private async Task<T> SendAsync<T>(HttpMethod method, string requestUri, object? body, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, requestUri);
        // A null body means no content is attached.
        if (body != null)
        {
            // Unlike the general-settings client, any body is always serialized as JSON. Passing
            // an HttpContent here would serialize the object itself.
            request.Content = JsonContent.Create(body);
        }

        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
    }
}
