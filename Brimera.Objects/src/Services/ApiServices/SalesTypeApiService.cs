/*
 * Lists, fetches and saves sales types through the injected IUniversalApiService. Fetch and save
 * share the /SalesType/SalesType route and differ only in GET versus POST.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
	public class SalesTypeApiService
	{
		private readonly IUniversalApiService _UniversalApiRequestService;

		public SalesTypeApiService(IUniversalApiService universalApiRequestService)
		{
			_UniversalApiRequestService = universalApiRequestService;
		}

		public Task<ApiResult<SalesType[]>> GetSalesTypesApiAsync()
		{
			return _UniversalApiRequestService.ExecuteGet<SalesType[]>("/SalesType/SalesTypes");
		}

		public Task<ApiResult<SalesType>> GetSalesTypeByIdApiAsync(Guid salesTypeId)
		{
			return _UniversalApiRequestService.ExecuteGetWithId<SalesType>("/SalesType/SalesType", salesTypeId.ToString());
		}

		public Task<ApiResult<SalesType>> SaveSalesTypeApiAsync(SalesType salesType)
		{
			// The result holds the SalesType read from the server's reply to the post.
			return _UniversalApiRequestService.ExecutePost<SalesType>("/SalesType/SalesType", salesType);
		}
	}
}
