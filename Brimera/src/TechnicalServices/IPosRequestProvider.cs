namespace Brimera.TechnicalServices;

/// <summary>
/// Talks to the POS back end; every call except PostAnonymousAsync returns ApiResult and picks a
/// client setup through EHttpClientConfiguration.
/// </summary>
public interface IPosRequestProvider
{
	/// <summary>
	/// Sends without the cached JWT, so it suits calls made before sign-in.
	/// </summary>
	Task<TResult> PostAnonymousAsync<TResult>(string uri, object data);
	Task<ApiResult<TResult>> GetAsync<TResult>(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT);
	Task<ApiResult<TResult>> PostAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT, CancellationToken cancellationToken = default);
	Task<ApiResult<TResult>> PutAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT);
	Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT);
	/// <summary>
	/// The result is only a bool success flag; no response body is deserialized.
	/// </summary>
	Task<ApiResult<bool>> DeleteAsync(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT);

    /// <summary>
    /// Сбрасывает кешированное соединение и JWT токен.
    /// Следующий запрос создаст новое соединение и получит новый JWT токен.
    /// Используется после сетевых ошибок, когда сервер мог быть перезапущен.
    /// </summary>
    void RefreshConnection();
}
