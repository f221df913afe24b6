/*
 * Exposes customer operations by awaiting the matching CustomerApiService call and returning its
 * ApiResult as is. These cover UpsertFromSirene upserts, paged line listing, lookups by id, login,
 * account number or email, save, delete, login changes, account numbering, anonymization and
 * reports. Nothing is cached or validated here, so input checks and error reporting are left to
 * the API service.
 */
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class CustomerService
{
    private readonly CustomerApiService _CustomerApiService;

    public CustomerService(CustomerApiService customerApiService)
    {
        _CustomerApiService = customerApiService;
    }

    public async Task<ApiResult<Customer>> UpsertFromSireneAsync(CustomerUpsertPayload payload)
    {
        return await _CustomerApiService.UpsertFromSireneApiAsync(payload);
    }

    /// <summary>
    /// Ordering, page size and skip count are optional and are passed on as null when omitted, so
    /// paging defaults are decided by the API service; for page 3 of 20 rows, a caller would pass
    /// pageSize 20 and skipRows 40.
    /// </summary>
    public async Task<ApiResult<CustomerLineResult>> GetCustomerLinesAsync(CustomerFilters filters, CustomerOrderby orderby = null, int? pageSize = null, int? skipRows = null)
    {
        return await _CustomerApiService.GetCustomerLinesApiAsync(filters, orderby, pageSize, skipRows);
    }

    public async Task<ApiResult<Customer>> GetCustomerByIdAsync(System.Guid customerId)
    {
        return await _CustomerApiService.GetCustomerByIdApiAsync(customerId);
    }

    public async Task<ApiResult<Customer>> SaveCustomerAsync(Customer customer)
    {
        return await _CustomerApiService.SaveCustomerApiAsync(customer);
    }

    public async Task<ApiResult<bool>> DeleteCustomerAsync(System.Guid customerId)
    {
        return await _CustomerApiService.DeleteCustomerApiAsync(customerId);
    }

    public async Task<ApiResult<Customer[]>> GetCustomersAsync()
    {
        return await _CustomerApiService.GetCustomersApiAsync();
    }

    public async Task<ApiResult<Customer>> GetCustomerByLoginAsync(string login)
    {
        return await _CustomerApiService.GetCustomerByLoginApiAsync(login);
    }

    public async Task<ApiResult<Customer>> GetCustomerByAccountNumberAsync(string accountNumber)
    {
        return await _CustomerApiService.GetCustomerByAccountNumberApiAsync(accountNumber);
    }

    public async Task<ApiResult<Customer>> GetCustomerByEmailAsync(string email)
    {
        return await _CustomerApiService.GetCustomerByEmailApiAsync(email);
    }

    public async Task<ApiResult<Customer>> ChangeLoginAsync(System.Guid customerId, string newLogin)
    {
        return await _CustomerApiService.ChangeLoginApiAsync(customerId, newLogin);
    }

    /// <summary>
    /// Returns a string for the customer and candidate rather than a Customer, unlike
    /// ChangeLoginAsync, which returns a Customer.
    /// </summary>
    public async Task<ApiResult<string>> GetCandidateLoginAsync(System.Guid customerId, string candidate)
    {
        return await _CustomerApiService.GetCandidateLoginApiAsync(customerId, candidate);
    }

    /// <summary>
    /// Takes only the customer id, so the account number value is not supplied by the caller.
    /// </summary>
    public async Task<ApiResult<Customer>> SetAccountNumberAsync(System.Guid customerId)
    {
        return await _CustomerApiService.SetAccountNumberApiAsync(customerId);
    }

    public async Task<ApiResult<Customer>> AnonymizeAsync(System.Guid customerId)
    {
        return await _CustomerApiService.AnonymizeApiAsync(customerId);
    }

    public async Task<ApiResult<CustomerReportResult>> GetCustomerReportAsync(System.Guid customerId)
    {
        return await _CustomerApiService.GetCustomerReportApiAsync(customerId);
    }
}
