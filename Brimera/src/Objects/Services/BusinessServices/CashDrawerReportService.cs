/*
 * Requests cash drawer reports from the API by POSTing a filter object built from the arguments,
 * and returns the API result unchanged.
 */
using Brimera.Objects.Services.ApiServices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
    public class CashDrawerReportService
    {
        #region Fields
        private readonly TechnicalServices.UniversalApiService _UniversalApiRequestService;
        #endregion

        #region CTor
        public CashDrawerReportService(TechnicalServices.UniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }
        #endregion

        #region Methods
        public async Task<TechnicalServices.ApiResult<List<CashDrawerReport>>> GetCashDrawerReportsApiAsync(string cashDrawerCode, int year, int? month)
        {
            // A null code becomes an empty string and a missing month becomes -1, so a call with
            // month null sends Month = -1 together with the given year.
            var filter = new Objects.Api.Universal.Payloads.CashDrawerReportFilter()
            {
                CashDrawerCode = cashDrawerCode ?? "",
                Month = month ?? -1,
                Year = year
            };
            
            // The filter travels as the POST body. Any errors stay inside the returned ApiResult.
            var result = await _UniversalApiRequestService.ExecutePost<List<CashDrawerReport>>(route: "/ZReport/CashDrawerReports", obj: filter);

            return result;
        }
        #endregion
    }
}
