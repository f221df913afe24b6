/*
 * Reads and saves the RenriLiaPlusConfig through a single route of the universal API service: a
 * GET loads it, and a POST sends the whole config and receives the config back.
 */
using System;
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class RenriLiaPlusConfigApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public RenriLiaPlusConfigApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<RenriLiaPlusConfig>> GetConfigAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<RenriLiaPlusConfig>("/RenriLiaPlus/RenriLiaPlusConfig");
    }

    public async Task<ApiResult<RenriLiaPlusConfig>> SaveConfigAsync(RenriLiaPlusConfig config)
    {
        return await _UniversalApiRequestService.ExecutePost<RenriLiaPlusConfig>("/RenriLiaPlus/RenriLiaPlusConfig", config);
    }
}
