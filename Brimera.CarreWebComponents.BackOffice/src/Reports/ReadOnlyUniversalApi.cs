/*
 * Wraps another store's API so that only reads reach it. PUT and DELETE calls are always answered
 * with a failed result, so no write reaches the inner service. Every GET and POST call, and any
 * generic request whose verb is not a write, goes through a route check first. Routes that pass
 * the check are forwarded with all their arguments to the inner service, and routes that fail get
 * the same failed result as a write. No route list means every route passes.
 */
using Brimera.Objects.Api.Universal;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// L'API d'un autre magasin, pour le lire sans jamais y écrire : les modifications (PUT, DELETE)
/// sont refusées, et, quand une liste de routes est donnée, seules ces routes passent (les lectures
/// qui se font par POST d'un filtre comprises).
/// </summary>
public sealed class ReadOnlyUniversalApi : IUniversalApiService
{
    private readonly IUniversalApiService _Inner;
    private readonly IReadOnlySet<string>? _Routes;

    public ReadOnlyUniversalApi(IUniversalApiService inner, IReadOnlySet<string>? routes = null)
    {
        _Inner = inner;
        _Routes = routes;
    }

    public DateTime ServerDateTimeNow => _Inner.ServerDateTimeNow;

    /// <summary>
    /// A null list lets every route through. Otherwise the route must be in the set as passed, for
    /// example "/SalesData/Current", under the set's own comparer.
    /// </summary>
    private bool Allows(string route) => _Routes is null || _Routes.Contains(route);

    /// <summary>
    /// Refusal is a completed task holding a failed ApiResult, not an exception, so callers handle
    /// it like any API failure; the message names the refused route.
    /// </summary>
    private static Task<ApiResult<TResult>> Refused<TResult>(string route) =>
        Task.FromResult(ApiResult<TResult>.Failure($"Lecture seule : {route} refusée."));

    /// <summary>
    /// Refused before the route is even checked, so an allowed route still cannot be written.
    /// </summary>
    public Task<ApiResult<TResult>> ExecutePut<TResult>(string route, object obj, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium) =>
        Refused<TResult>(route);

    public Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium) =>
        Refused<bool>(route);

    /// <summary>
    /// POST is let through here because some reads send their filter by POST, and the route list is
    /// then its only gate.
    /// </summary>
    public Task<ApiResult<TResult>> ExecutePost<TResult>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default) =>
        Allows(route)
            ? _Inner.ExecutePost<TResult>(route, obj, contentType, responseContentType, payloadContentType, httpClientConfiguration, cancellationToken)
            : Refused<TResult>(route);

    public Task<ApiResult<TResult>> ExecuteGetWithObject<TResult>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium) =>
        Allows(route)
            ? _Inner.ExecuteGetWithObject<TResult>(route, obj, responseContentType, httpClientConfiguration)
            : Refused<TResult>(route);

    public Task<ApiResult<TResult>> ExecuteGet<TResult>(string route, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default) =>
        Allows(route)
            ? _Inner.ExecuteGet<TResult>(route, contentType, httpClientConfiguration, cancellationToken)
            : Refused<TResult>(route);

    public Task<ApiResult<TResult>> ExecuteGetWithId<TResult>(string route, string id, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default) =>
        Allows(route)
            ? _Inner.ExecuteGetWithId<TResult>(route, id, contentType, httpClientConfiguration, cancellationToken)
            : Refused<TResult>(route);

    public Task<ApiResult<TResult>> ExecutePostWithId<TResult>(string route, string id, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default) =>
        Allows(route)
            ? _Inner.ExecutePostWithId<TResult>(route, id, contentType, httpClientConfiguration, cancellationToken)
            : Refused<TResult>(route);

    /// <summary>
    /// Both the URL and the verb are checked, because a generic request could carry a write to an
    /// allowed route.
    /// </summary>
    public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default) =>
        Allows(request.Url) && !IsWrite(request.Verb)
            ? _Inner.ExecuteApiRequest(request, httpClientConfiguration, cancellationToken)
            : Refused<ApiResponse>(request.Url);

    /// <summary>
    /// The comparison ignores case, so "put" and "Delete" count as writes too. A null verb matches
    /// neither.
    /// </summary>
    private static bool IsWrite(string? verb) =>
        string.Equals(verb, "PUT", StringComparison.OrdinalIgnoreCase) || string.Equals(verb, "DELETE", StringComparison.OrdinalIgnoreCase);
}
