/*
 * Reads statistics and manages monthly summaries on the /Stat endpoints through the injected
 * IUniversalApiService. The reads return typed results. Rebuilding and purging post a DateWindow
 * and return ApiResult<object>, because no typed reply is read.
 */
using Brimera.Dtos;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
	public class StatApiService
	{
		private readonly IUniversalApiService _UniversalApiRequestService;

		public StatApiService(IUniversalApiService universalApiService)
		{
			_UniversalApiRequestService = universalApiService;
		}

		public Task<ApiResult<StatDataResult>> GetStatDataAsync(StatDataFilter filter)
		{
			return _UniversalApiRequestService.ExecutePost<StatDataResult>("/Stat/StatData", filter);
		}

		public Task<ApiResult<MonthSummariesResult>> GetMonthSummariesAsync(MonthSummariesFilter filter)
		{
			// Unlike the other calls here, it passes "gzip" to the service as an extra argument
			// alongside the usual content string.
			return _UniversalApiRequestService.ExecutePost<MonthSummariesResult>("/Stat/MonthSummaries", filter, "app/json", "gzip");
		}

		public Task<ApiResult<MonthSummaryLinesResult>> GetMonthSummaryLinesAsync()
		{
			return _UniversalApiRequestService.ExecuteGet<MonthSummaryLinesResult>("/Stat/MonthSummaryLines");
		}

		/// <summary>
		/// Rebuild and Purge send the same DateWindow payload and differ only in their route.
		/// </summary>
		public Task<ApiResult<object>> RebuildMonthSummariesAsync(DateWindow window)
		{
			return _UniversalApiRequestService.ExecutePost<object>("/Stat/MonthSummaries/Rebuild", window);
		}

		public Task<ApiResult<object>> PurgeMonthSummariesAsync(DateWindow window)
		{
			return _UniversalApiRequestService.ExecutePost<object>("/Stat/MonthSummaries/Purge", window);
		}
	}
}
