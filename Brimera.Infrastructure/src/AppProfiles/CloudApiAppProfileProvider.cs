/*
 * Reads application profiles for an account and establishment from an HTTP endpoint and returns
 * them as confirmed or unknown results. Both public methods go through ReadAsync, which checks the
 * route template, obtains a bearer token, then asks AppProfileCache for a value keyed by source,
 * target, profile and token, so different tokens never share an entry. Inside the cache callback
 * the route is filled in, the request is sent and the JSON body is validated before a selector
 * shapes the items. Expected failures become Unknown results with a logged warning instead of
 * exceptions, while cancellation by the caller still propagates.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using Brimera.Objects.ApiClient.AppProfiles;
using Microsoft.Extensions.Logging;

namespace Brimera.Infrastructure.AppProfiles;

/// <summary>
/// Lecture des profils d'applications depuis l'API cloud, avec cache partagé.
/// </summary>
public sealed class CloudApiAppProfileProvider : IAppProfileProvider
{
    private readonly HttpClient _HttpClient;
    private readonly Func<CancellationToken, Task<string?>> _GetToken;
    private readonly AppProfileCache _Cache;
    private readonly ILogger<CloudApiAppProfileProvider> _Logger;
    private readonly string? _RouteTemplate;

    /// <summary>
    /// Route API des profils, vide tant qu'elle n'est pas confirmée.
    /// </summary>
    public const string AppProfilesRoute = "";

    /// <summary>
    /// Nom du client HTTP à configurer par l'hôte.
    /// </summary>
    public const string HttpClientName = "CloudApiAppProfileProvider";

    /// <summary>
    /// Initialise le fournisseur. Le modèle de route accepte {accountId}
    /// et, si l'adresse le permet, {establishmentId}.
    /// </summary>
    public CloudApiAppProfileProvider(HttpClient httpClient,
        Func<CancellationToken, Task<string?>> getToken, AppProfileCache cache,
        ILogger<CloudApiAppProfileProvider> logger, string? routeTemplate = null)
    {
        _HttpClient = httpClient;
        _GetToken = getToken;
        _Cache = cache;
        _Logger = logger;
        _RouteTemplate = routeTemplate;
    }

    /// <inheritdoc />
    public Task<AppProfileResult<AppProfile>> GetProfilesAsync(AppProfileTarget target,
        CancellationToken cancellationToken = default)
    {
        // With a null profileId the cache key covers the whole list, shared by every list request
        // for the same target and token.
        return ReadAsync(target, null, items => items.Select(item =>
            new AppProfile(item.Id, item.Name)), cancellationToken);
    }

    /// <inheritdoc />
    public Task<AppProfileResult<string>> GetApplicationsAsync(AppProfileTarget target,
        string profileId, CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(profileId);
        // First cannot throw here: ReadAsync returns Unknown before calling select when profileId
        // is absent from the parsed items.
        return ReadAsync(target, profileId, items => items
            .First(item => string.Equals(item.Id, profileId, StringComparison.Ordinal))
            .ApplicationCodes, cancellationToken);
    }

    private async Task<AppProfileResult<T>> ReadAsync<T>(AppProfileTarget target,
        string? profileId, Func<HypotheticalAppProfileDto[], IEnumerable<T>> select,
        CancellationToken cancellationToken)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(target.AccountId);
        cancellationToken.ThrowIfCancellationRequested();
        string route = _RouteTemplate ?? string.Empty;
        // Putting the route in the source makes a change of template produce new cache keys
        // instead of reusing old entries.
        string source = "CloudApiAppProfileProvider:" + route;
        if (string.IsNullOrWhiteSpace(route) || (route.Contains("{establishmentId}", StringComparison.Ordinal) &&
            string.IsNullOrWhiteSpace(target.EstablishmentId)))
        {
            // This Unknown goes through the cache without a token in its key; AppProfileCache
            // gives Unknown results a 15-second lifetime, so the configuration is checked again
            // afterwards.
            return await _Cache.GetAsync(AppProfileCache.Key(source, target, profileId), _ =>
                Task.FromResult(Unknown<T>("Route cloud des profils ou portée non configurée, à confirmer par RenriLia RFE.")),
                cancellationToken).ConfigureAwait(false);
        }

        string? token;
        // Token failures from HTTP, either JSON library, or a cancellation the caller did not
        // request become Unknown and bypass the cache; a cancellation requested by the caller is
        // rethrown.
        try
        {
            token = await _GetToken(cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or
            Newtonsoft.Json.JsonException || ex is OperationCanceledException &&
            !cancellationToken.IsCancellationRequested)
        {
            return Unknown<T>("Jeton du compte cloud indisponible.");
        }

        if (string.IsNullOrWhiteSpace(token))
            return Unknown<T>("Jeton du compte cloud absent.");

        // The token is part of the key, and Key hashes it with SHA-256 so it never appears in the
        // cache key itself.
        return await _Cache.GetAsync(AppProfileCache.Key(source, target, profileId, token), async ct =>
        {
            // Values are escaped, so an account "a/b" becomes "a%2Fb"; a missing establishment
            // becomes an empty segment.
            string path = route
                .Replace("{accountId}", Uri.EscapeDataString(target.AccountId), StringComparison.Ordinal)
                .Replace("{establishmentId}", Uri.EscapeDataString(target.EstablishmentId ?? ""),
                    StringComparison.Ordinal);
            // Leftover braces mean an unknown placeholder remained; a relative path also needs a
            // BaseAddress on the client, and absolute addresses must use http or https.
            if (!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out var url) ||
                path.Contains('{') || path.Contains('}') ||
                (!url.IsAbsoluteUri && _HttpClient.BaseAddress is null) ||
                (url.IsAbsoluteUri && url.Scheme is not ("http" or "https")))
            {
                return Unknown<T>("Adresse cloud des profils non configurée.");
            }

            // Only a cancellation of ct propagates; a timeout inside SendAsync becomes Unknown.
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, url);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                using HttpResponseMessage response = await _HttpClient
                    .SendAsync(request, ct).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    return Unknown<T>(response.StatusCode == HttpStatusCode.NotFound
                        ? "Route cloud des profils introuvable (404), à confirmer par RenriLia RFE."
                        : $"Profils cloud indisponibles (HTTP {(int)response.StatusCode}).");
                }

                HypotheticalAppProfileDto[] items = HypotheticalAppProfileDto
                    .Parse(await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false));
                // When the requested profile is missing, Unknown lets the cache keep the previous
                // LastKnown snapshot rather than replacing it.
                if (profileId is not null && !items.Any(item =>
                    string.Equals(item.Id, profileId, StringComparison.Ordinal)))
                    return Unknown<T>("Profil demandé absent de la réponse cloud.");
                return AppProfileResult<T>.Confirmed(select(items));
            }
            catch (Exception ex) when (ex is HttpRequestException or JsonException ||
                ex is OperationCanceledException && !ct.IsCancellationRequested)
            {
                return Unknown<T>("Profils cloud indisponibles ou réponse illisible.");
            }
        }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Every unknown outcome is logged with its reason before being returned.
    /// </summary>
    private AppProfileResult<T> Unknown<T>(string reason)
    {
        _Logger.LogWarning("Profils cloud inconnus : {Reason}", reason);
        return AppProfileResult<T>.Unknown(reason);
    }

    /// <summary>
    /// Schéma local utilisé seulement pour l'adaptateur ; la forme API reste à confirmer.
    /// </summary>
    private sealed record HypotheticalAppProfileDto(string Id, string Name,
        string[] ApplicationCodes)
    {
        /// <summary>
        /// Web defaults make property names case-insensitive; any invalid list throws
        /// JsonException, which ReadAsync turns into Unknown. For example, two items with id "p1"
        /// give a distinct count of 1 against a length of 2, so parsing fails.
        /// </summary>
        public static HypotheticalAppProfileDto[] Parse(string json)
        {
            HypotheticalAppProfileDto[]? items = JsonSerializer.Deserialize<HypotheticalAppProfileDto[]>(json,
                new JsonSerializerOptions(JsonSerializerDefaults.Web));
            if (items is null || items.Any(item =>
                item is null || string.IsNullOrWhiteSpace(item.Id) || string.IsNullOrWhiteSpace(item.Name) ||
                item.ApplicationCodes is null || item.ApplicationCodes.Any(string.IsNullOrWhiteSpace)) ||
                items.Select(item => item.Id).Distinct(StringComparer.Ordinal).Count() != items.Length)
            {
                throw new JsonException("Liste des profils absente ou invalide.");
            }
            return items;
        }
    }
}
