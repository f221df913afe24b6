/*
 * Saves and reads system configuration states through the injected IUniversalApiService, either
 * for the business entity (one state by code, or all of them) or for one POS machine by its Guid.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
	public class SystemConfigurationStateApiService
	{
		private readonly IUniversalApiService _UniversalApiRequestService;

		public SystemConfigurationStateApiService(IUniversalApiService universalApiService)
		{
			_UniversalApiRequestService = universalApiService;
		}

		public async Task<ApiResult<SystemConfigurationState>> SaveSystemConfigurationStateApiAsync(SystemConfigurationState systemConfigurationState)
		{
			// Overwrites xModifiedDate on the caller's own object with the local DateTime.Now
			// before posting, so the passed instance is changed even if the post then fails. A
			// null argument throws inside the returned task.
			systemConfigurationState.xModifiedDate = DateTime.Now;
			return await _UniversalApiRequestService.ExecutePost<SystemConfigurationState>("/SystemConfigurationState/SystemConfigurationState", systemConfigurationState);
		}

		public async Task<ApiResult<SystemConfigurationState>> GetBusinessEntitySystemConfigurationStateApiAsync(string code)
		{
			// The code string is sent as the id exactly as given; unlike the Guid-based reads, it
			// needs no conversion.
			return await _UniversalApiRequestService.ExecuteGetWithId<SystemConfigurationState>("/SystemConfigurationState/BusinessEntitySystemConfigurationState", code);
		}

		public Task<ApiResult<SystemConfigurationState[]>> GetBusinessEntitySystemConfigurationStatesApiAsync()
		{
			return _UniversalApiRequestService.ExecuteGet<SystemConfigurationState[]>("/SystemConfigurationState/BusinessEntitySystemConfigurationStates");
		}

		/// <summary>
		/// The machine's Guid is sent in string form, and the reply is read as an array of states.
		/// </summary>
		public Task<ApiResult<SystemConfigurationState[]>> GetPosMachineSystemConfigurationStatesApiAsync(Guid posMachineId)
		{
			return _UniversalApiRequestService.ExecuteGetWithId<SystemConfigurationState[]>("/SystemConfigurationState/PosMachineSystemConfigurationStates", posMachineId.ToString());
		}
	}
}
