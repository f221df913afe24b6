/*
 * Sends Z-report and cash drawer report requests to the server as POSTs through
 * UniversalApiService and returns the typed ApiResult unchanged. Each method maps to one fixed
 * endpoint path, and nothing is cached or kept between calls.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Models;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
	public class ZReportService
	{	
		readonly UniversalApiService _UniversalApiRequestService;		

        public ZReportService(UniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        public async Task<ApiResult<ZReportResult>> GetZReportSectionsApiAsync(ZReportRequest request)
        {
            // Only this call passes the two extra arguments "app/json" and "gzip" to ExecutePost;
            // the other calls leave them out.
            return await _UniversalApiRequestService.ExecutePost<ZReportResult>("/ZReport/Sections", request, "app/json", "gzip");
        }

        public async Task<ApiResult<byte[]>> GetZReportPdfApiAsync(ZReportRequest request)
        {
            // The PDF comes back as raw bytes in ApiResult.Data.
            return await _UniversalApiRequestService.ExecutePost<byte[]>("/ZReport/ExportPdf", request);
        }

        public async Task<ApiResult<CashDrawerReportResult>> GetCurrentCashDrawerReportAsync(string cashDrawerCode)
        {
            // Wraps the drawer code in a CashDrawerReportFilter with no other field set.
            var request = new CashDrawerReportFilter
            {
                CashDrawerCode = cashDrawerCode
            };

            return await _UniversalApiRequestService.ExecutePost<CashDrawerReportResult>("/ZReport/CurrentCashDrawerReport", request);
        }

        public async Task<ApiResult<CashDrawerReportResult>> UpdateCashDrawerControlItemAsync(CashDrawerControlItem item)
        {                        
            // The server answers with the whole drawer report, not just the updated item.
            return await _UniversalApiRequestService.ExecutePost<CashDrawerReportResult>("/ZReport/UpdateCashDrawerControlItem", item);
        }

        public async Task<ApiResult<CashDrawerReport>> CloseCashDrawerReportAsync(CloseCashDrawerReportRequest request)
        {
            return await _UniversalApiRequestService.ExecutePost<CashDrawerReport>("/ZReport/CloseCashDrawerReport", request);
        }
    }
}
