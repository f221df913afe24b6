/*
 * Forwards customer account operations to CustomerAccountApiService and returns its ApiResult
 * unchanged. These cover adding a sales order to an account, balance lookup, outstanding checks,
 * transactions, reports, invoice payments and settlement cancellation. The injected API service is
 * the only dependency, and this class holds no other state. Some methods await the call and others
 * return the task directly; either way, results and failures are whatever the API service
 * produces.
 */
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class CustomerAccountService
{
    /// <summary>
    /// Set once in the constructor; every method delegates to it.
    /// </summary>
    private readonly CustomerAccountApiService _ApiService;

    public CustomerAccountService(CustomerAccountApiService apiService)
    {
        _ApiService = apiService;
    }

    public async Task<ApiResult<SalesOrder>> AddSalesOrderToAccountAsync(AddToCustomerAccountRequest request)
    {
        return await _ApiService.AddSalesOrderToAccountAsync(request);
    }

    public async Task<ApiResult<CustomerAccountResult>> GetAccountBalanceAsync(System.Guid customerId)
    {
        return await _ApiService.GetAccountBalanceApiAsync(customerId);
    }

    public Task<ApiResult<OutstandingCheck>> CheckAuthorizedOutstandingAsync(CheckOutstandingRequest request)
    {
        return _ApiService.CheckAuthorizedOutstandingAsync(request);
    }

    /// <summary>
    /// Same shape as the check above, but it takes a force request; the result is the same
    /// OutstandingCheck type.
    /// </summary>
    public Task<ApiResult<OutstandingCheck>> ForceAuthorizedOutstandingAsync(ForceOutstandingRequest request)
    {
        return _ApiService.ForceAuthorizedOutstandingAsync(request);
    }

    public async Task<ApiResult<SalesOrderPaymentResult>> AddTransactionAsync(CustomerAccountTransactionRequest request)
    {
        return await _ApiService.AddTransactionApiAsync(request);
    }

    public async Task<ApiResult<CustomerTransactionResult>> ExecuteSalesOrderTransactionAsync(CustomerTransactionRequest request)
    {
        return await _ApiService.ExecuteSalesOrderTransactionApiAsync(request);
    }

    public async Task<ApiResult<ReportPrintResult>> GetTransactionReportAsync(CustomerTransactionReportRequest request)
    {
        return await _ApiService.GetTransactionReportAsync(request);
    }

    public Task<ApiResult<InvoicePaymentsResult>> GetInvoicePaymentsAsync(InvoicePaymentsRequest request)
    {
        return _ApiService.GetInvoicePaymentsApiAsync(request);
    }

    public Task<ApiResult<CustomerTransactionResult>> CancelInvoiceSettlementAsync(CancelInvoiceSettlementRequest request)
    {
        return _ApiService.CancelInvoiceSettlementApiAsync(request);
    }
}
