/*
 * Wraps IHttpService the same way the API provider does, but without any token handling. Delete,
 * Get, Post and Put turn any exception into a failed ApiResult that carries the exception message.
 * PostAnonymousAsync returns the raw result and lets exceptions through. Patch always fails.
 */
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Infrastructure.Web.RequestProvider;

public class CloudRequestProvider : ICloudRequestProvider
{
    private readonly IHttpService _HttpService;

    public CloudRequestProvider(IHttpService httpService)
    {
        _HttpService = httpService;
    }

    public async Task<ApiResult<bool>> DeleteAsync(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
    {
        try
        {
            await _HttpService.DeleteAsync(uri);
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

    public Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
    {
        // Builds an already-completed task that holds a failure, so no HTTP call is made.
        return Task.FromResult(ApiResult<TResult>.Failure("Patch not supported yet"));
    }

    public async Task<TResult?> PostAnonymousAsync<TResult>(string uri, object? data)
    {
        return await _HttpService.PostAsync<object, TResult>(uri, data!);
    }

    /// <summary>
    /// Unlike the API provider's PostAsync, this overload takes no cancellation token, so the
    /// caller cannot cancel the request.
    /// </summary>
    public async Task<ApiResult<TResult>> PostAsync<TResult>(string uri, object? data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
    {
        try
        {
            // A null data value is passed through; the ! only silences the nullability warning.
            var result = await _HttpService.PostAsync<object, TResult>(uri, data!);
            return ApiResult<TResult>.Success(result);
        }
        catch (Exception ex)
        {
            return ApiResult<TResult>.Failure(ex.Message, ex);
        }
    }

    public async Task<ApiResult<TResult>> PutAsync<TResult>(string uri, object? data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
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
    /// Does nothing, since this class keeps no connection state to refresh.
    /// </summary>
    public void RefreshConnection()
    {
    }
}
