/*
 * Forwards bill-group operations to the universal API service as POST requests with an "app/json"
 * content type, one route per method. None of them passes a client configuration, so whatever
 * defaults ExecutePost declares apply. The methods return the service's task directly instead of
 * awaiting it, so an exception thrown synchronously by ExecutePost reaches the caller at the call
 * itself rather than inside the returned task.
 */
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class BillGroupApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public BillGroupApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<SalesOrder>> CreateBillGroupFromToBillAsync(BillGroupCreateRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<SalesOrder>(
            "/BillGroup/CreateBillGroupFromToBill",
            request,
            "app/json");
    }

    public Task<ApiResult<SalesOrder>> RegenerateBillGroupAsync(BillGroupRegenerateRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<SalesOrder>(
            "/BillGroup/RegenerateBillGroup",
            request,
            "app/json");
    }

    /// <summary>
    /// A read that still goes through POST: the filter travels as the request body, and the reply
    /// is an array of sales orders.
    /// </summary>
    public Task<ApiResult<SalesOrder[]>> GetCustomerSalesOrdersAsync(CustomerSalesOrderFilter filter)
    {
        return _UniversalApiRequestService.ExecutePost<SalesOrder[]>(
            "/BillGroup/CustomerSalesOrders",
            filter,
            "app/json");
    }

    public Task<ApiResult<BillableAccount[]>> GetBillableAccountsAsync(BillableAccountsRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<BillableAccount[]>(
            "/BillGroup/BillableAccounts",
            request,
            "app/json");
    }

    public Task<ApiResult<MonthlyBillGroupsResult>> CreateMonthlyBillGroupsAsync(MonthlyBillGroupsRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<MonthlyBillGroupsResult>(
            "/BillGroup/CreateMonthlyBillGroups",
            request,
            "app/json");
    }
}
