/*
 * Declares the HTTP layer that the services call. Login and anonymous posts return plain results.
 * GET, POST, PUT, PATCH and DELETE wrap their results in ApiResult and take an
 * EHttpClientConfiguration that defaults to AUTO.
 */
using Brimera.Objects.api.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimera.TechnicalServices
{
    public interface IApiRequestProvider
    {
        Task<LoginResponse> LoginAsync(LoginRequest request);
        Task<TResult> PostAnonymousAsync<TResult>(string uri, object data);
        Task<ApiResult<TResult>> GetAsync<TResult>(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.AUTO);
        /// <summary>
        /// POST is the only verb here that accepts a CancellationToken.
        /// </summary>
        Task<ApiResult<TResult>> PostAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.AUTO, System.Threading.CancellationToken cancellationToken = default);
        Task<ApiResult<TResult>> PutAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.AUTO);
        Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.AUTO);
        Task<ApiResult<bool>> DeleteAsync(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.AUTO);
        /// <summary>
        /// Token members follow: ResetToken returns nothing, while RefreshToken and GetTokenAsync
        /// both return the token as a string.
        /// </summary>
        void ResetToken();
        Task<string> RefreshToken();
        Task<string> GetTokenAsync();
        Task<ApiResult<IEnumerable<UserStore>>> GetStores();
        Task<ApiResult<IEnumerable<UserScope>>> GetScopes();
        Task<PostMessageRequest> PostMessageRequestAsync(PostMessageRequest request);
    }
}
