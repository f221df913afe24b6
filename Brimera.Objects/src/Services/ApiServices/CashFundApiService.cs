/*
 * Drives a cash fund through the universal API service: reading its state or an archived report,
 * opening it, correcting the opening amount, recording contributions and withdrawals, and listing
 * withdrawals in a date range. Every call is a POST, reads included, and each method returns the
 * service's task directly. Methods that take loose arguments wrap them in a dedicated request
 * object, and a cash drawer code left at its null default is sent as null in that object.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Api.Universal.Payloads;

public class CashFundApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public CashFundApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public Task<ApiResult<CashFund>> GetArchivedApiAsync(string cashDrawerCode, string reportNumber)
    {
        // The report type is fixed to EZReportType.Journal, so this method only ever asks for
        // journal-type archives for the given drawer and report number.
        return _UniversalApiRequestService.ExecutePost<CashFund>("/CashFund/Archived", new ZReportRequest
        {
            ZReportType = EZReportType.Journal,
            CashDrawerCode = cashDrawerCode,
            ReportNumber = reportNumber
        });
    }

    public Task<ApiResult<CashFund>> GetStateApiAsync(string cashDrawerCode = null)
    {
        return _UniversalApiRequestService.ExecutePost<CashFund>("/CashFund/State", new CashFundStateRequest
        {
            CashDrawerCode = cashDrawerCode
        });
    }

    public Task<ApiResult<CashFund>> OpenApiAsync(decimal value, string comment = null, string cashDrawerCode = null)
    {
        return _UniversalApiRequestService.ExecutePost<CashFund>("/CashFund/Open", new OpenCashFundRequest
        {
            CashDrawerCode = cashDrawerCode,
            Value = value,
            Comment = comment
        });
    }

    public Task<ApiResult<CashFund>> ContributeApiAsync(CashFundMovementRequest request)
    {
        // Contribute and withdraw share CashFundMovementRequest and differ only in the route they
        // post to.
        return _UniversalApiRequestService.ExecutePost<CashFund>("/CashFund/Contribute", request);
    }

    public Task<ApiResult<CashFund>> WithdrawApiAsync(CashFundMovementRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<CashFund>("/CashFund/Withdraw", request);
    }

    public Task<ApiResult<CashFund>> CorrectOpeningApiAsync(decimal value, string comment = null, string cashDrawerCode = null)
    {
        // Same arguments and payload shape as OpenApiAsync, but with its own request type and
        // route.
        return _UniversalApiRequestService.ExecutePost<CashFund>("/CashFund/CorrectOpening", new CorrectCashFundOpeningRequest
        {
            CashDrawerCode = cashDrawerCode,
            Value = value,
            Comment = comment
        });
    }

    public Task<ApiResult<CashFundItem[]>> GetWithdrawalsApiAsync(DateTime beginDate, DateTime endDate, string cashDrawerCode = null)
    {
        return _UniversalApiRequestService.ExecutePost<CashFundItem[]>("/CashFund/Withdrawals", new CashFundWithdrawalsRequest
        {
            CashDrawerCode = cashDrawerCode,
            BeginDate = beginDate,
            EndDate = endDate
        });
    }
}
