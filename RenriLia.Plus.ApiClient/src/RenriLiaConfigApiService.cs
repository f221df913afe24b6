/*
 * Reads and saves the tenant's RenriLia configuration at one endpoint, with GET to read and PUT to
 * replace, both going through a private SendAsync helper. The helper builds the tenant request and
 * attaches a JSON body only when one is given. It then leaves status checking and deserialization
 * to RenriLiaPlusApiResponseReader.
 */
#nullable enable
using System.Net.Http.Json;

namespace RenriLia.Plus.ApiClient;

public sealed class RenriLiaConfigApiService : IRenriLiaConfigApiService
{
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public RenriLiaConfigApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public Task<RenriLia.Plus.Contracts.Settings.RenriLiaConfigDto> GetConfigAsync(CancellationToken cancellationToken = default)
        => SendAsync<RenriLia.Plus.Contracts.Settings.RenriLiaConfigDto>(HttpMethod.Get, "api/v1/renriliaconfig", null, cancellationToken);

    /// <summary>
    /// Returns the DTO deserialized from the PUT response, a separate object from the one passed
    /// in.
    /// </summary>
    public Task<RenriLia.Plus.Contracts.Settings.RenriLiaConfigDto> SaveConfigAsync(RenriLia.Plus.Contracts.Settings.RenriLiaConfigDto config, CancellationToken cancellationToken = default)
        => SendAsync<RenriLia.Plus.Contracts.Settings.RenriLiaConfigDto>(HttpMethod.Put, "api/v1/renriliaconfig", config, cancellationToken);

    private async Task<T> SendAsync<T>(HttpMethod method, string requestUri, object? body, CancellationToken cancellationToken)
    {
        using var request = _RequestContext.CreateTenantRequest(method, requestUri);
        // A null body leaves Content unset, which is how the GET call sends no payload.
        if (body is not null)
            request.Content = JsonContent.Create(body);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
    }
}
