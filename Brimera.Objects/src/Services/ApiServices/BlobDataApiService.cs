/*
 * Maps blob-data reads, saves and deletes onto the universal API service, keyed by a code string
 * or filtered by a BlobDataFilter. Single reads pass the code through ExecuteGetWithId, list and
 * search reads serialise the filter through ExecuteGetWithObject, and saves post the whole
 * BlobData. Some methods await the call and some return its task directly. The difference is that
 * the awaiting ones capture a synchronous throw from the service inside their task.
 */
using System.Threading.Tasks;
using Brimera.TechnicalServices;
namespace Brimera.Objects.Services.ApiServices;

/// <summary>
/// Reads ask for gzip through the response content type; writes and deletes do not.
/// </summary>
public class BlobDataApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public BlobDataApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public Task<ApiResult<bool>> DeleteBlobDataApiAsync(string code)
    {
        // The delete is the only call here that passes EHttpClientConfiguration.Medium; every
        // other method uses the service's default configuration.
        return _UniversalApiRequestService.ExecuteDelete("/BlobData/BlobData/", code, EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<BlobData>> GetBlobDataApiAsync(string code)
    {
        // Single-item reads set gzip through the contentType parameter, while the list and search
        // reads below use responseContentType.
        return await _UniversalApiRequestService.ExecuteGetWithId<BlobData>("/BlobData/BlobData/", code, contentType: "gzip");
    }

    public Task<ApiResult<BlobData>> GetBlobDataThumbnailApiAsync(string code)
    {
        return _UniversalApiRequestService.ExecuteGetWithId<BlobData>("/BlobData/Thumbnail/", code, contentType: "gzip");
    }

    public Task<ApiResult<BlobDataResult>> GetBlobDataThumbnailsApiAsync(BlobDataFilter filters)
    {
        return _UniversalApiRequestService.ExecuteGetWithObject<BlobDataResult>("/BlobData/Thumbnails/", filters, responseContentType: "gzip");
    }

    public async Task<ApiResult<BlobDataResult>> GetBlobDataListApiAsync(BlobDataFilter filters)
    {
        return await _UniversalApiRequestService.ExecuteGetWithObject<BlobDataResult>("/BlobData/BlobDatas/", filters, responseContentType: "gzip");
    }

    public Task<ApiResult<BlobData>> SaveBlobDataApiAsync(BlobData blobData)
    {
        return _UniversalApiRequestService.ExecutePost<BlobData>("/BlobData/BlobData/", blobData);
    }

    public async Task<ApiResult<BlobData>> SaveKioskConfigBlobDataApiAsync(BlobData blobData)
    {
        return await _UniversalApiRequestService.ExecutePost<BlobData>("/BlobData/KioskConfigBlobData/", blobData);
    }

    public async Task<ApiResult<BlobDataLineResult>> SearchBlobDataApiAsync(BlobDataFilter filters)
    {
        return await _UniversalApiRequestService.ExecuteGetWithObject<BlobDataLineResult>("/BlobData/BlobDataLines/", filters, responseContentType: "gzip");
    }
}
