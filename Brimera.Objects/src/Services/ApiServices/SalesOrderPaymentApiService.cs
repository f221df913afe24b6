/*
 * Reads and checks sales-order payments through the injected IUniversalApiService: the payments of
 * one order by id, the payments of closed orders by filter, and a credit-note check that replies
 * with a decimal.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
	public class SalesOrderPaymentApiService
	{
		private readonly IUniversalApiService _UniversalApiRequestService;

		public SalesOrderPaymentApiService(IUniversalApiService universalApiRequestService)
		{
			_UniversalApiRequestService = universalApiRequestService;
		}

		/// <summary>
		/// Awaits the service and returns its result, adding no handling of its own.
		/// </summary>
		public async Task<ApiResult<SalesOrderPayment[]>> GetSalesOrderPaymentsApiAsync(Guid salesOrderId)
		{
			return await _UniversalApiRequestService.ExecuteGetWithId<SalesOrderPayment[]>("/SalesOrderPayment/SalesOrderPayments", salesOrderId.ToString());
		}

		public Task<ApiResult<SalesOrderPayment[]>> GetClosedSalesOrderPaymentsApiAsync(ClosedSalesOrderFilter filter)
		{
			return _UniversalApiRequestService.ExecutePost<SalesOrderPayment[]>("/SalesOrderPayment/ClosedSalesOrderPayments", filter);
		}

		/// <summary>
		/// The decimal arrives as the ApiResult data, with the server deciding its value.
		/// </summary>
		public async Task<ApiResult<decimal>> CheckCreditNoteApiAsync(CreditNoteCheckRequest request)
		{
			return await _UniversalApiRequestService.ExecutePost<decimal>("/SalesOrderPayment/CheckCreditNote", request);
		}
	}
}
