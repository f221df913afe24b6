/*
 * Loads and imports configuration objects as gzip responses through the universal API service. It
 * also fetches the catalog version, from a System route, and the cloud credential with plain GETs.
 */
using System.Threading.Tasks;
using Brimera.TechnicalServices;
namespace Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Api.Universal;

public class ConfigApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public ConfigApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<ConfigObject>> GetConfigObjectAsync(ConfigObjectFilter filter = null)
    {
        // A filter left at its null default is still handed to ExecuteGetWithObject, as null.
        return _UniversalApiRequestService.ExecuteGetWithObject<ConfigObject>("/Config/ConfigObject", filter, responseContentType: "gzip");
    }

    public Task<ApiResult<string>> GetCatalogVersionAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<string>("/System/CatalogVersion");
    }

    public Task<ApiResult<ConfigObject>> ImportProductConfigObjectAsync(ConfigObject configObject)
    {
        // The import sends the full ConfigObject through the same get-with-object path as the read
        // above and receives a ConfigObject back.
        return _UniversalApiRequestService.ExecuteGetWithObject<ConfigObject>("/Config/ImportProductConfigObject", configObject, responseContentType: "gzip");
    }

    public Task<ApiResult<CloudCredentialInfo>> GetCloudCredentialAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<CloudCredentialInfo>("/Config/CloudCredential");
    }
}
