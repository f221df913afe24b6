/*
 * Wraps the brand read, save and delete routes of the universal API service, keyed by the brand's
 * Guid. The overloads taking a Brand only read BrandId and delegate, so both forms send the same
 * request. A null Brand fails on that property access before any request is made.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
namespace Brimera.Objects.Services.ApiServices;

public class BrandApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public BrandApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<Brand[]>> GetBrandsApiAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<Brand[]>("/Brand/Brands");
    }

    public async Task<ApiResult<Brand>> GetBrandApiAsync(Guid brandId)
    {
        // The id is sent as the Guid's default ToString form: 32 hex digits in hyphen-separated
        // groups of 8, 4, 4, 4 and 12.
        return await _UniversalApiRequestService.ExecuteGetWithId<Brand>("/Brand/Brand", brandId.ToString());
    }

    public async Task<ApiResult<Brand>> GetBrandApiAsync(Brand brand)
    {
        return await GetBrandApiAsync(brand.BrandId);
    }

    public async Task<ApiResult<Brand>> SaveBrandApiAsync(Brand brand)
    {
        return await _UniversalApiRequestService.ExecutePost<Brand>("/Brand/Brand", brand);
    }

    public async Task<ApiResult<bool>> DeleteBrandApiAsync(Guid brandId)
    {
        return await _UniversalApiRequestService.ExecuteDelete("/Brand/Brand", brandId.ToString());
    }

    public async Task<ApiResult<bool>> DeleteBrandApiAsync(Brand brand)
    {
        return await DeleteBrandApiAsync(brand.BrandId);
    }
}
