/*
 * Adapts IHttpService calls to the API request contract. Delete, Get, Post and Put catch any
 * exception and turn it into a failed ApiResult that carries the exception message. Login,
 * anonymous post and message post return raw results and let exceptions reach the caller. An
 * access token from LoginAsync is kept in the instance and returned by GetTokenAsync and
 * RefreshToken until ResetToken clears it.
 */
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Infrastructure.Web.RequestProvider;

public class ApiRequestProvider : IApiRequestProvider
{
    private readonly IHttpService _HttpService;
    /// <summary>
    /// Null until the first successful LoginAsync, and set back to null by ResetToken.
    /// </summary>
    private string? _AccessToken;

    public ApiRequestProvider(IHttpService httpService)
    {
        _HttpService = httpService;
    }

    public async Task<ApiResult<bool>> DeleteAsync(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
    {
        try
        {
            await _HttpService.DeleteAsync(uri);
            // Success(true) only means the HTTP call returned without throwing; no response body
            // is read.
            return ApiResult<bool>.Success(true);
        }
        catch (Exception ex)
        {
            return ApiResult<bool>.Failure(ex.Message, ex);
        }
    }

    public async Task<ApiResult<TResult>> GetAsync<TResult>(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
    {
        try
        {
            var result = await _HttpService.GetAsync<TResult>(uri);
            return ApiResult<TResult>.Success(result);
        }
        catch (Exception ex)
        {
            return ApiResult<TResult>.Failure(ex.Message, ex);
        }
    }

    public System.Threading.Tasks.Task<ApiResult<System.Collections.Generic.IEnumerable<Brimera.Objects.api.DTO.UserScope>>> GetScopes()
    {
        // Fixed relative path; a failed request arrives as a failed ApiResult through GetAsync.
        return GetAsync<System.Collections.Generic.IEnumerable<Brimera.Objects.api.DTO.UserScope>>("api/scopes");
    }

    public System.Threading.Tasks.Task<ApiResult<System.Collections.Generic.IEnumerable<Brimera.Objects.api.DTO.UserStore>>> GetStores()
    {
        return GetAsync<System.Collections.Generic.IEnumerable<Brimera.Objects.api.DTO.UserStore>>("api/stores");
    }

    public Task<string?> GetTokenAsync() => Task.FromResult(_AccessToken);

    /// <summary>
    /// Exceptions from the post are not caught here. A null response, or one with an empty token,
    /// leaves any previously stored token in place.
    /// </summary>
    public async Task<LoginResponse?> LoginAsync(LoginRequest request)
    {
        var response = await _HttpService.PostAsync<LoginRequest, LoginResponse>("api/auth/login", request);
        if (response != null && !string.IsNullOrEmpty(response.AccessToken))
        {
            _AccessToken = response.AccessToken;
        }
        return response;
    }

    public async Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
    {
        // Returns a failed result without calling the HTTP service. The method contains no await,
        // so it completes synchronously.
        return ApiResult<TResult>.Failure("Patch not supported yet");
    }

    public async Task<TResult?> PostAnonymousAsync<TResult>(string uri, object? data)
    {
        // The ! only silences the nullability warning; a null body is passed through as it is.
        return await _HttpService.PostAsync<object, TResult>(uri, data!);
    }

    public async Task<ApiResult<TResult>> PostAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, System.Threading.CancellationToken cancellationToken = default)
    {
        try
        {
            // Of the verbs here, only this one forwards the caller's cancellation token to the
            // HTTP service.
            var result = await _HttpService.PostAsync<object, TResult>(uri, data, cancellationToken);
            return ApiResult<TResult>.Success(result);
        }
        catch (Exception ex)
        {
            return ApiResult<TResult>.Failure(ex.Message, ex);
        }
    }

    public System.Threading.Tasks.Task<PostMessageRequest?> PostMessageRequestAsync(PostMessageRequest request)
    {
        // Returns the response deserialized as a PostMessageRequest; exceptions propagate to the
        // caller.
        return _HttpService.PostAsync<PostMessageRequest, PostMessageRequest>("api/message", request);
    }

    public async Task<ApiResult<TResult>> PutAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
    {
        try
        {
            var result = await _HttpService.PutAsync<object, TResult>(uri, data!);
            return ApiResult<TResult>.Success(result);
        }
        catch (Exception ex)
        {
            return ApiResult<TResult>.Failure(ex.Message, ex);
        }
    }

    /// <summary>
    /// Returns the stored token unchanged and makes no new request.
    /// </summary>
    public Task<string?> RefreshToken() => Task.FromResult(_AccessToken);

    public void ResetToken() => _AccessToken = null;
}
