/*
 * Request helper offering GetTokenAsync, typed GET, POST, PUT and PATCH calls, a DELETE, an
 * unwrapped anonymous POST and RefreshConnection. Each call that returns an ApiResult takes an
 * EHttpClientConfiguration that defaults to QnABot, so another client setup is used only when
 * passed.
 */
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace SelvoLio.TechnicalServices
{
    public interface IQnABotRequestProvider
    {
		/// <summary>
		/// Returns TResult directly rather than inside an ApiResult, and takes no client
		/// configuration.
		/// </summary>
		Task<TResult> PostAnonymousAsync<TResult>(string uri, object data);

		Task<ApiResult<string>> GetTokenAsync(EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.QnABot);

		Task<ApiResult<TResult>> GetAsync<TResult>(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.QnABot);

		Task<ApiResult<TResult>> PostAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.QnABot);

		Task<ApiResult<TResult>> PutAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.QnABot);

		Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.QnABot);

		Task<ApiResult<bool>> DeleteAsync(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.QnABot);

		void RefreshConnection();
	}
}
