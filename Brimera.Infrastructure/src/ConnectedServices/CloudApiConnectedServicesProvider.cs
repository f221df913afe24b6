/*
 * Fetches an establishment's connected services from the cloud API and turns token, HTTP and
 * parsing failures into Unknown results rather than exceptions. GetAsync gets a bearer token
 * through the injected delegate, then hands a read callback to the shared ConnectedServicesCache
 * under a key built from the target and the token. The callback sends one authenticated GET and
 * passes the body to ConnectedServicesCache.Parse, while the cache decides whether the callback
 * runs and stamps the result's expiry.
 */
using Brimera.Objects.ApiClient.ConnectedServices;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Infrastructure.ConnectedServices;

public sealed class CloudApiConnectedServicesProvider(HttpClient httpClient, Func<CancellationToken, Task<string?>> getToken, ConnectedServicesCache cache, ILogger<CloudApiConnectedServicesProvider> logger, string? routeTemplate = null) : IConnectedServicesProvider {
    private readonly HttpClient _HttpClient = httpClient;
    private readonly Func<CancellationToken, Task<string?>> _GetToken = getToken;
    private readonly ConnectedServicesCache _Cache = cache;
    private readonly ILogger<CloudApiConnectedServicesProvider> _Logger = logger;
    /// <summary>
    /// Optional override; null or whitespace falls back to ConnectedServicesRoute.
    /// </summary>
    private readonly string? _RouteTemplate = routeTemplate;
    public const string ConnectedServicesRoute = "pos/services/{establishmentId}";
    public const string HttpClientName = "CloudApiConnectedServicesProvider";

    public async Task<ConnectedServicesResult> GetAsync(ConnectedServicesTarget target, CancellationToken cancellationToken = default) {
        ArgumentException.ThrowIfNullOrWhiteSpace(target.EstablishmentId);
        cancellationToken.ThrowIfCancellationRequested();
        var route = string.IsNullOrWhiteSpace(_RouteTemplate) ? ConnectedServicesRoute : _RouteTemplate;
        if (string.IsNullOrWhiteSpace(route)) {
            return await _Cache.GetAsync(ConnectedServicesCache.Key(HttpClientName, target), _ => Task.FromResult(Unknown(target, "Route cloud des services connectés non renseignée.")), cancellationToken);
        }
        string token;
        try {
            var loaded = await _GetToken(cancellationToken);
            token = loaded!;
        } catch (Exception exception) when (exception is HttpRequestException or JsonException or Newtonsoft.Json.JsonException || exception is OperationCanceledException && !cancellationToken.IsCancellationRequested) {
            return Unknown(target, "Jeton utilisateur cloud indisponible.");
        }
        if (string.IsNullOrWhiteSpace(token)) {
            return Unknown(target, "Jeton utilisateur cloud absent.");
        }
        // The token is part of the key, so each token gets its own cache entry and its own refresh
        // cycle.
        return await _Cache.GetAsync(ConnectedServicesCache.Key(HttpClientName, target, token), async ct => {
            try {
                // The identifier is percent-encoded before substitution, so "a b/1" gives
                // "pos/services/a%20b%2F1" and cannot add path segments.
                using var request = new HttpRequestMessage(HttpMethod.Get, route.Replace("{establishmentId}", Uri.EscapeDataString(target.EstablishmentId), StringComparison.Ordinal));
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                using var response = await _HttpClient.SendAsync(request, ct);
                // A 404 gets its own message; any other non-success code is reported with its
                // number, for example "HTTP 503".
                if (!response.IsSuccessStatusCode) return Unknown(target, response.StatusCode == HttpStatusCode.NotFound ? "Services connectés cloud illisibles (404) : l'addon de l'établissement est illisible côté API Web." : $"Services connectés cloud indisponibles (HTTP {(int)response.StatusCode}).");
                return ConnectedServicesCache.Parse(await response.Content.ReadAsStringAsync(ct));
            } catch (Exception exception) when (exception is HttpRequestException or JsonException || exception is OperationCanceledException && !ct.IsCancellationRequested) {
                return Unknown(target, "Services connectés cloud indisponibles ou réponse illisible.");
            }
        }, cancellationToken);
    }

    private ConnectedServicesResult Unknown(ConnectedServicesTarget target, string reason) {
        _Logger.LogWarning("Services connectés cloud inconnus pour {EstablishmentId} : {Reason}", target.EstablishmentId, reason);
        return ConnectedServicesResult.Unknown(reason);
    }
}
