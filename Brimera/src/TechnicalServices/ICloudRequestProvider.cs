
/*
 * Contract for making HTTP calls by URI: get, post, put, patch and delete each return an ApiResult
 * wrapper and take a client configuration that defaults to Medium.
 */
namespace Brimera.TechnicalServices;

public interface ICloudRequestProvider
{
    /// <summary>
    /// Takes no client configuration and returns a bare, possibly null result instead of an
    /// ApiResult.
    /// </summary>
    Task<TResult?> PostAnonymousAsync<TResult>(string uri, object data);
    Task<ApiResult<TResult>> GetAsync<TResult>(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);
    Task<ApiResult<TResult>> PostAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);
    Task<ApiResult<TResult>> PutAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);
    Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);
    Task<ApiResult<bool>> DeleteAsync(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium);

    void RefreshConnection();

}
