/*
 * Fetches the cloud-backup object-storage state with one parameterless GET through the universal
 * API service, using its default client configuration; the class holds no other state.
 */
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.Objects.Services.ApiServices;

public class CloudBackupApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public CloudBackupApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<CloudBackupObjectStorageState>> GetObjectStorageStateApiAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<CloudBackupObjectStorageState>("/CloudBackup/ObjectStorage");
    }
}
