/*
 * Posts ApiRequest objects through the injected HTTP service and returns either the ApiResponse or
 * the exception, each wrapped in an ApiResult.
 */
using Brimera.Objects.Api.Universal;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Infrastructure.Web.RequestProvider;

public class UniversalRequestProvider : IUniversalRequestProvider
{
    private readonly IHttpService _HttpService;

    public UniversalRequestProvider(IHttpService httpService)
    {
        _HttpService = httpService;
    }

    /// <summary>
    /// Every request goes to the fixed path "api/universal"; exceptions become failure results.
    /// </summary>
    public async Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
    {
        try
        {
            // The token is passed on, and a cancelled call is caught below and returned as a
            // failure instead of being thrown.
            var result = await _HttpService.PostAsync<ApiRequest, ApiResponse>("api/universal", request, cancellationToken);
            return ApiResult<ApiResponse>.Success(result);
        }
        catch (Exception ex)
        {
            // The exception's message becomes the error text, and the exception is kept with it.
            return ApiResult<ApiResponse>.Failure(ex.Message, ex);
        }
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    public void ResetToken() { }
}
