/*
 * Sends crop and background-removal payloads to the server and returns an ImageProcessingResult;
 * both calls use the VeryLong client configuration of the injected service.
 */
using Brimera.Objects.Custom.ImageProcessing;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class ImageProcessingApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public ImageProcessingApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<ImageProcessingResult>> CropAsync(CropImagePayload request, CancellationToken cancellationToken = default)
    {
        // The two empty strings fill positional arguments so that the configuration and the
        // cancellation token can be passed.
        return await _UniversalApiRequestService.ExecutePost<ImageProcessingResult>("/ImageProcessing/Crop", request, "app/json", "", "", EHttpClientConfiguration.VeryLong, cancellationToken);
    }

    public async Task<ApiResult<ImageProcessingResult>> RemoveBackgroundAsync(RemoveBackgroundPayload request)
    {
        // No cancellation token is taken or forwarded here, so a caller cannot cancel this request
        // through this method.
        return await _UniversalApiRequestService.ExecutePost<ImageProcessingResult>("/ImageProcessing/RemoveBackground", request, "app/json", "", "", EHttpClientConfiguration.VeryLong);
    }
}
