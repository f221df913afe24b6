/*
 * Declares the named HttpClient configurations, a nullable caller context, and the generic
 * route-based contract that the API service classes send every request through. Each Execute
 * method returns an ApiResult wrapping the typed reply. Callers pick a configuration and, on most
 * methods, content types and a cancellation token.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

using Brimera.Objects.Api.Universal;

namespace Brimera.TechnicalServices;
/// <summary>
/// Timeout tiers for the HTTP client. Medium is the default in every method of the interface.
/// The request providers pick the named HttpClient by the member's name (ToString()), so each
/// name is its own value.
/// </summary>
public enum EHttpClientConfiguration
{
    /// <summary>
    /// Medium is the first member, so its value is 0, which is also what
    /// default(EHttpClientConfiguration) yields.
    /// </summary>
    Medium,
    Long,
    Short,
    VeryLong,
    /// <summary>
    /// Default and DEFAULT differ only in case, yet in C# they are separate members with values 4
    /// and 5.
    /// </summary>
    Default,
    DEFAULT,
    AUTO,
    None,
    Patient,
    Server,
    GenericApi,
    QnABot,
    StandardHttpClient
}

/// <summary>
/// Caller details: PosId, user agent, host name and host address. Each is nullable, so consumers
/// must handle a missing value.
/// </summary>
public interface IApiClientRequestContext
{
	string? PosId { get; }
	string? UserAgent { get; }
	string? UserHostName { get; }
	string? UserHostAddress { get; }
}

public interface IUniversalApiService
{
	DateTime ServerDateTimeNow { get; }
	/// <summary>
	/// ExecutePut takes only a route, a body and a configuration, with no content types and no
	/// cancellation token.
	/// </summary>
	Task<ApiResult<TResult>> ExecutePut<TResult>(string route, object obj, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);
	/// <summary>
	/// ExecutePost is the only method taking three content-type strings, and only contentType has a
	/// non-empty default. The report services pass "gzip" as responseContentType on some routes.
	/// </summary>
	Task<ApiResult<TResult>> ExecutePost<TResult>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default);
	/// <summary>
	/// Here the third parameter is responseContentType, not contentType, and there is no
	/// cancellation token.
	/// </summary>
	Task<ApiResult<TResult>> ExecuteGetWithObject<TResult>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);
	Task<ApiResult<TResult>> ExecuteGet<TResult>(string route, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default);
	Task<ApiResult<TResult>> ExecuteGetWithId<TResult>(string route, string id, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default);
	Task<ApiResult<TResult>> ExecutePostWithId<TResult>(string route, string id, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default);
	/// <summary>
	/// ExecuteDelete takes no cancellation token and wraps a bool reply.
	/// </summary>
	Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);
	/// <summary>
	/// Takes a whole ApiRequest instead of a route and returns the raw ApiResponse rather than a
	/// typed result.
	/// </summary>
	Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium, CancellationToken cancellationToken = default);
}
