/*
 * Client for the Z report and cash drawer report routes, with one method per server call. Every
 * call, reads included, goes through ExecutePost on the Medium configuration. Several methods
 * build their payload from plain arguments, such as a ZReportRequest marked Archived, a
 * ZControlStripRequest, or a filter with only CashDrawerCode set, so callers need not construct
 * those types. Only GetUserDashboardAsync awaits; the rest return the ExecutePost task directly.
 * The sections call and the cash drawer report list pass "gzip" as the response content type; all
 * others pass an empty string.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

/// <summary>
/// Holds no state apart from the injected service. Each method maps its arguments to one route and
/// returns the typed ApiResult.
/// </summary>
public class ZReportApiService
{
    /// <summary>
    /// Assigned only in the constructor and shared by every method.
    /// </summary>
    private readonly IUniversalApiService _UniversalApiRequestService;


    public ZReportApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    /// <summary>
    /// Passes "gzip" as ExecutePost's fourth argument, responseContentType.
    /// GetCashDrawerReportsApiAsync does the same; every other method here passes "".
    /// </summary>
    public Task<ApiResult<Brimera.Objects.Models.ZReportResult>> GetZReportSectionsApiAsync(ZReportRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<Brimera.Objects.Models.ZReportResult>("/ZReport/Sections",
                                                                               request,
                                                                                "app/json",
                                                                                "gzip",
                                                                                "",
                                                                                EHttpClientConfiguration.Medium);
    }

    /// <summary>
    /// The only method here that awaits. It takes the same ZReportRequest type as the sections call
    /// but targets "/ZReport/UserDashboard" and returns one SalesDashBoardReportItem.
    /// </summary>
    public async Task<ApiResult<SalesDashBoardReportItem>> GetUserDashboardAsync(ZReportRequest request)
    {
        return await _UniversalApiRequestService.ExecutePost<SalesDashBoardReportItem>("/ZReport/UserDashboard",
                                                                                      request,
                                                                                      "app/json",
                                                                                      "",
                                                                                      "",
                                                                                      EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<byte[]>> GetZReportPdfApiAsync(ZReportRequest request)
    {
        // The result type is byte[], so the export reaches the caller as raw bytes inside
        // ApiResult; how they are read from the reply is left to ExecutePost.
        return _UniversalApiRequestService.ExecutePost<byte[]>("/ZReport/ExportPdf",
                                                                request,
                                                                "app/json",
                                                                "",
                                                                "",
                                                                EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<Api.Universal.Payloads.ZControlStripResult>> GetControlStripAsync(
            string cashDrawerCode,
            string reportNumber,
            string? requestUserLogin = null)
    {
        // Wraps the three arguments in a ZControlStripRequest. If requestUserLogin is omitted,
        // RequestUserLogin is sent as null. For example, GetControlStripAsync("C1", "42") sends
        // CashDrawerCode "C1", ReportNumber "42" and RequestUserLogin null.
        return _UniversalApiRequestService.ExecutePost<Api.Universal.Payloads.ZControlStripResult>(
                "/ZReport/ControlStrip",
                new Api.Universal.Payloads.ZControlStripRequest
                {
                    CashDrawerCode   = cashDrawerCode,
                    ReportNumber     = reportNumber,
                    RequestUserLogin = requestUserLogin
                },
                "app/json",
                "",
                "",
                EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<PrintRequest>> PrintZReportAsync(ZReportRequest request)
    {
        // The request is not posted directly but wrapped as the Request property of a
        // ZReportPrintRequest; the reply is a PrintRequest.
        return _UniversalApiRequestService.ExecutePost<PrintRequest>("/ZReport/Print",
                                                                      new Api.Universal.Payloads.ZReportPrintRequest
                                                                      {
                                                                          Request = request
                                                                      },
                                                                      "app/json",
                                                                      "",
                                                                      "",
                                                                      EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReportResult>> GetCurrentCashDrawerReportAsync(string cashDrawerCode)
    {
        // Only CashDrawerCode is set; every other filter property keeps its default, so the server
        // sees an otherwise empty filter.
        var filter = new Brimera.Objects.Api.Universal.Payloads.CashDrawerReportFilter
        {
            CashDrawerCode = cashDrawerCode
        };
        // Takes just a drawer code. Its archived counterpart, GetArchivedCashDrawerReportAsync,
        // also needs a report number.
        return _UniversalApiRequestService.ExecutePost<CashDrawerReportResult>("/ZReport/CurrentCashDrawerReport",
                                                                              filter,
                                                                              "app/json",
                                                                              "",
                                                                              "",
                                                                              EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReport[]>> GetPosMachineReportsAsync(PosMachineReportsRequest request)
    {
        // Posts the caller's request unchanged and returns the server's array of cash drawer
        // reports.
        return _UniversalApiRequestService.ExecutePost<CashDrawerReport[]>("/ZReport/PosMachineReports",
                                                                           request,
                                                                           "app/json",
                                                                           "",
                                                                           "",
                                                                           EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReportResult>> GetCurrentPosMachineReportAsync(PosMachineReportRequest request)
    {
        // Has the same result type as the current cash drawer report, but is keyed by a
        // PosMachineReportRequest passed as is.
        return _UniversalApiRequestService.ExecutePost<CashDrawerReportResult>("/ZReport/CurrentPosMachineReport",
                                                                              request,
                                                                              "app/json",
                                                                              "",
                                                                              "",
                                                                              EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReportResult>> GetArchivedCashDrawerReportAsync(string cashDrawerCode,
                                                                                      string reportNumber)
    {
        // Builds a ZReportRequest with ZReportType Archived, the drawer code and the report
        // number; other fields keep their defaults. For example, ("C1", "17") asks for archived
        // report 17 of drawer C1.
        var request = new ZReportRequest
        {
            ZReportType = EZReportType.Archived,
            CashDrawerCode = cashDrawerCode,
            ReportNumber = reportNumber
        };
        return _UniversalApiRequestService.ExecutePost<CashDrawerReportResult>("/ZReport/ArchivedCashDrawerReport",
                                                                              request,
                                                                              "app/json",
                                                                              "",
                                                                              "",
                                                                              EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReport>> TransferToHotelAsync(string cashDrawerCode, string reportNumber)
    {
        // Sends the same payload as the archived report call, Archived type included, but to
        // "/ZReport/TransferToHotel". The reply is a single CashDrawerReport, not a
        // CashDrawerReportResult.
        var request = new ZReportRequest
        {
            ZReportType = EZReportType.Archived,
            CashDrawerCode = cashDrawerCode,
            ReportNumber = reportNumber
        };
        return _UniversalApiRequestService.ExecutePost<CashDrawerReport>("/ZReport/TransferToHotel",
                                                                         request,
                                                                         "app/json",
                                                                         "",
                                                                         "",
                                                                         EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<SystemConfigurationState>> SetCloseTimeAsync(TimeSpan closeTime)
    {
        // Sends only the Hours and Minutes components of closeTime; days, seconds and smaller
        // units are dropped. For 1.02:30:45 this posts Hours 2 and Minutes 30. A negative span
        // such as -02:30 gives Hours -2 and Minutes -30.
        return _UniversalApiRequestService.ExecutePost<SystemConfigurationState>("/ZReport/CloseTime",
                                                                                 new ZCloseTimeRequest
                                                                                 {
                                                                                     Hours   = closeTime.Hours,
                                                                                     Minutes = closeTime.Minutes
                                                                                 },
                                                                                 "app/json",
                                                                                 "",
                                                                                 "",
                                                                                 EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<List<CashDrawerReport>>> GetCashDrawerReportsApiAsync(
            Brimera.Objects.Api.Universal.Payloads.CashDrawerReportFilter filter)
    {
        // Like the sections call, passes "gzip" as the response content type. The filter is posted
        // as given and the reply is a List.
        return _UniversalApiRequestService.ExecutePost<List<CashDrawerReport>>("/ZReport/CashDrawerReports",
                                                                                filter,
                                                                                "app/json",
                                                                                "gzip",
                                                                                "",
                                                                                EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReport>> UpdateCashDrawerReportAsync(UpdateCashDrawerReportRequest request)
    {
        // Posts the update request as is and returns the CashDrawerReport from the reply.
        return _UniversalApiRequestService.ExecutePost<CashDrawerReport>("/ZReport/UpdateCashDrawerReport",
                                                                         request,
                                                                         "app/json",
                                                                         "",
                                                                         "",
                                                                         EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReportResult>> UpdateCashDrawerControlItemAsync(CashDrawerControlItem item)
    {
        // Sends a single control item, and the reply is the whole CashDrawerReportResult rather
        // than just the item.
        return _UniversalApiRequestService.ExecutePost<CashDrawerReportResult>("/ZReport/UpdateCashDrawerControlItem",
                                                                                item,
                                                                                "app/json",
                                                                                "",
                                                                                "",
                                                                                EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReportResult>> UpdateArchivedCashDrawerControlItemAsync(
            CashDrawerControlItem item,
            bool delete = false)
    {
        // The delete flag picks the route. With false, the default, it posts to
        // "/ZReport/UpdateArchivedCashDrawerControlItem"; with true, to
        // "/ZReport/DeleteArchivedCashDrawerControlItem". The same item is the body either way.
        var path = delete ? "/ZReport/DeleteArchivedCashDrawerControlItem" : "/ZReport/UpdateArchivedCashDrawerControlItem";
        return _UniversalApiRequestService.ExecutePost<CashDrawerReportResult>(path,
                                                                                item,
                                                                                "app/json",
                                                                                "",
                                                                                "",
                                                                                EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<ZValidationState>> GetValidationStateAsync(string cashDrawerCode, bool withClosingGap = false)
    {
        // Wraps the drawer code and the withClosingGap flag, false unless the caller sets it, in a
        // ZValidationRequest, and returns the server's ZValidationState.
        return _UniversalApiRequestService.ExecutePost<ZValidationState>("/ZReport/ValidationState",
                                                                          new ZValidationRequest
                                                                          {
                                                                              CashDrawerCode = cashDrawerCode,
                                                                              WithClosingGap = withClosingGap
                                                                          },
                                                                          "app/json",
                                                                          "",
                                                                          "",
                                                                          EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<List<CashInSalesOrderLine>>> GetCashInPerUserAsync(string cashDrawerCode)
    {
        // The one route in this class outside "/ZReport": it posts to "/SalesData/CashInPerUser",
        // reusing CashDrawerReportFilter with only CashDrawerCode set.
        return _UniversalApiRequestService.ExecutePost<List<CashInSalesOrderLine>>(
            "/SalesData/CashInPerUser",
            new Brimera.Objects.Api.Universal.Payloads.CashDrawerReportFilter
            {
                CashDrawerCode = cashDrawerCode
            },
            "app/json", "", "", EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<CashDrawerReport>> CloseCashDrawerReportAsync(
            Brimera.Objects.Api.Universal.Payloads.CloseCashDrawerReportRequest request)
    {
        // Posts the close request unchanged and returns the CashDrawerReport from the reply.
        return _UniversalApiRequestService.ExecutePost<CashDrawerReport>(
            "/ZReport/CloseCashDrawerReport", request, "app/json", "", "",
            EHttpClientConfiguration.Medium);
    }
}
