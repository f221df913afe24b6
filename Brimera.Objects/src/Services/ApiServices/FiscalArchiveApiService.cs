/*
 * Lists fiscal archives, reads archive content and period grand totals, and saves archive files.
 * Each is a POST through the injected service with "app/json" and "gzip" arguments. Request
 * objects go through unchanged, and every result comes back wrapped in ApiResult.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class FiscalArchiveApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public FiscalArchiveApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<List<FiscalArchiveFileInfo>>> GetArchivesAsync(GetArchivesRequest request)
    {
        // Routes in this class end with a trailing slash.
        return _UniversalApiRequestService.ExecutePost<List<FiscalArchiveFileInfo>>(
            "/FiscalArchive/GetArchives/",
            request,
            "app/json",
            "gzip");
    }

    public Task<ApiResult<FiscalArchiveContentResponse>> GetArchiveContentAsync(GetArchiveContentRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<FiscalArchiveContentResponse>(
            "/FiscalArchive/GetArchiveContent/",
            request,
            "app/json",
            "gzip");
    }

    public Task<ApiResult<SaveFiscalArchiveFileResponse>> SaveArchiveAsync(SaveFiscalArchiveFileRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<SaveFiscalArchiveFileResponse>(
            "/FiscalArchive/SaveArchive/",
            request,
            "app/json",
            "gzip");
    }

    /// <summary>
    /// Takes the same GetArchivesRequest type as GetArchivesAsync, so one request object can drive
    /// both calls.
    /// </summary>
    public Task<ApiResult<List<PeriodGrandTotalDto>>> GetPeriodGrandTotalsAsync(GetArchivesRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<List<PeriodGrandTotalDto>>(
            "/FiscalArchive/GetPeriodGrandTotals/",
            request,
            "app/json",
            "gzip");
    }
}
