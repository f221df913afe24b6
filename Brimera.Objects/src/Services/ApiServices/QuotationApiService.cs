/*
 * A thin client for quotation endpoints, where each method forwards one request to the injected
 * universal API service and returns its task unawaited. Every call is a POST, even the reads. List
 * queries post a filter, the settings read posts an empty object, and terms and deliveries send a
 * sales order id through the with-id variant. Only DeliverApiAsync chooses a client configuration.
 */
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class QuotationApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public QuotationApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public Task<ApiResult<QuotationListItem[]>> GetQuotationsApiAsync(QuotationFilter filter)
    {
        return _UniversalApiRequestService.ExecutePost<QuotationListItem[]>(
            "/Quotation/Quotations",
            filter,
            "app/json");
    }

    public Task<ApiResult<QuotationSettings>> GetSettingsApiAsync()
    {
        // The settings read carries no parameters, so an empty object is posted as the body.
        return _UniversalApiRequestService.ExecutePost<QuotationSettings>(
            "/Quotation/Settings",
            new object(),
            "app/json");
    }

    public Task<ApiResult<QuotationSettings>> SetReminderDaysApiAsync(int days)
    {
        // The bare day count is wrapped in a QuotationReminderRequest, and the result is typed as
        // the full QuotationSettings rather than just the days.
        return _UniversalApiRequestService.ExecutePost<QuotationSettings>(
            "/Quotation/SetReminderDays",
            new QuotationReminderRequest { Days = days },
            "app/json");
    }

    public Task<ApiResult<QuotationTerms>> GetTermsApiAsync(System.Guid salesOrderId)
    {
        // The with-id POST variant sends the sales order Guid as a string instead of a body
        // object. GetDeliveriesApiAsync below does the same.
        return _UniversalApiRequestService.ExecutePostWithId<QuotationTerms>(
            "/Quotation/Terms",
            salesOrderId.ToString(),
            "app/json");
    }

    public Task<ApiResult<QuotationTerms>> SetTermsApiAsync(QuotationTermsRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<QuotationTerms>(
            "/Quotation/SetTerms",
            request,
            "app/json");
    }

    public Task<ApiResult<QuotationDelivery[]>> GetDeliveriesApiAsync(System.Guid salesOrderId)
    {
        return _UniversalApiRequestService.ExecutePostWithId<QuotationDelivery[]>(
            "/Quotation/Deliveries",
            salesOrderId.ToString(),
            "app/json");
    }

    public Task<ApiResult<QuotationDeliverResult>> DeliverApiAsync(QuotationDeliverRequest request)
    {
        // The two empty strings fill positional parameters that come before the client
        // configuration, so that Long can be passed. It is the only call in this class that picks
        // a configuration.
        return _UniversalApiRequestService.ExecutePost<QuotationDeliverResult>(
            "/Quotation/Deliver",
            request,
            "app/json",
            "",
            "",
            EHttpClientConfiguration.Long);
    }

    public Task<ApiResult<QuotationListItem>> DuplicateApiAsync(QuotationDuplicateRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<QuotationListItem>(
            "/Quotation/Duplicate",
            request,
            "app/json");
    }

    public Task<ApiResult<QuotationListItem>> AcceptApiAsync(QuotationAcceptRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<QuotationListItem>(
            "/Quotation/Accept",
            request,
            "app/json");
    }
}
