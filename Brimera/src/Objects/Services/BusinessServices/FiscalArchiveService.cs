/*
 * Posts fiscal archive requests through UniversalApiService. One call saves an archive file and
 * the other fetches period grand totals; each uses a fixed relative route and returns the typed
 * ApiResult that ExecutePost produces.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class FiscalArchiveService
{
    private readonly UniversalApiService _UniversalApiRequestService;
    public FiscalArchiveService(UniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<SaveFiscalArchiveFileResponse>> SaveFiscalArchiveAsync(SaveFiscalArchiveFileRequest request)
    {
        return await _UniversalApiRequestService.ExecutePost<SaveFiscalArchiveFileResponse>(
            "/FiscalArchive/SaveArchive/",
            request);
    }

    /// <summary>
    /// Fetches data with a POST, passing the GetArchivesRequest to ExecutePost with the response
    /// typed as a list of period grand totals.
    /// </summary>
    public async Task<ApiResult<List<PeriodGrandTotalDto>>> GetPeriodGrandTotalsAsync(GetArchivesRequest request)
    {
        return await _UniversalApiRequestService.ExecutePost<List<PeriodGrandTotalDto>>(
            "/FiscalArchive/GetPeriodGrandTotals/",
            request);
    }
}
