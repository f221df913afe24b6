/*
 * Reads and saves one point-of-sale machine profile through the shared universal API client, using
 * one route for both: GET with the profile's id, POST with the whole profile.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class PosMachineProfilApiService
    {
        private readonly IUniversalApiService _UniversalApiRequestService;

        public PosMachineProfilApiService(IUniversalApiService universalApiService)
        {
            _UniversalApiRequestService = universalApiService;
        }

        /// <summary>
        /// Only PosMachineProfilId is read from the argument; the rest of the profile is not sent.
        /// </summary>
        public async Task<ApiResult<PosMachineProfil>> GetPosMachineProfilApiAsync(PosMachineProfil posMachineProfil)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<PosMachineProfil>(
                "/PosMachineProfil/PosMachineProfil",
                posMachineProfil.PosMachineProfilId.ToString());
        }

        public async Task<ApiResult<PosMachineProfil>> SavePosMachineProfilApiAsync(PosMachineProfil posMachineProfil)
        {
            return await _UniversalApiRequestService.ExecutePost<PosMachineProfil>(
                "/PosMachineProfil/PosMachineProfil",
                posMachineProfil);
        }
    }
}
