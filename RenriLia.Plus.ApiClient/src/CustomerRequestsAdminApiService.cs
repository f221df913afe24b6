/*
 * Issues the administrative calls on customer requests for one tenant: company verification, a
 * yearly dashboard, creation, a monthly invoice-numbering report, and a set of per-request actions
 * addressed by id. Every method follows the same steps: build the request through the shared
 * request context, attach a JSON body when the action takes one, send it with the injected
 * HttpClient, and let RenriLiaPlusApiResponseReader turn a failing status into an
 * HttpRequestException. Most actions return a ProcessCustomerRequestAdminResultDto. The
 * tracking-email call returns nothing, and anonymize and delete return a bool read from the body.
 */
#nullable enable
namespace RenriLia.Plus.ApiClient;

public sealed class CustomerRequestsAdminApiService : ICustomerRequestsAdminApiService
{
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public CustomerRequestsAdminApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.CompanyVerificationDto> VerifyCompanyAsync(
        RenriLia.Plus.Contracts.CustomerRequests.CompanyVerificationRequest body,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/portal/company-verification");
        // The body is serialized by JsonContent.Create with its default options, not the
        // LineItemJson.Options that the reader uses for responses.
        request.Content = System.Net.Http.Json.JsonContent.Create(body);
        // The request, and its content with it, is disposed when the method returns, after the
        // response has been fully read.
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.CustomerRequests.CompanyVerificationDto>(response, cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.CustomerRequestsAdminDashboardDto> GetDashboardAsync(
        int year,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Get,
            $"api/v1/customerrequests/admin?year={year}");
        using var response = await _Http.SendAsync(request, cancellationToken);
        // A failing status throws before deserialization, so callers never receive a partly read
        // dashboard.
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.CustomerRequests.CustomerRequestsAdminDashboardDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.CustomerRequestAdminDto> CreateAsync(
        RenriLia.Plus.Contracts.CustomerRequests.CreateCustomerRequestAdminRequest body,
        CancellationToken cancellationToken = default)
    {
        // Creation posts to the same admin path that the dashboard reads with GET, distinguished
        // only by the method and the year query; the created request comes back as a
        // CustomerRequestAdminDto.
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/customerrequests/admin");
        request.Content = System.Net.Http.Json.JsonContent.Create(body);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.CustomerRequests.CustomerRequestAdminDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.InvoiceNumberingReportDto> GetInvoiceNumberingAsync(
        int year,
        int month,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Get,
            $"api/v1/customerrequests/admin/invoice-numbering?year={year}&month={month}");
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.CustomerRequests.InvoiceNumberingReportDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto> ProcessAsync(
        Guid requestId,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            $"api/v1/customerrequests/admin/{requestId:D}/process");
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto>(
            response,
            cancellationToken);
    }

    public async Task SendTrackingEmailAsync(
        RenriLia.Plus.Contracts.CustomerRequests.SendCustomerRequestTrackingEmailRequest body,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            "api/v1/customerrequests/admin/send-tracking-email");
        request.Content = System.Net.Http.Json.JsonContent.Create(body);
        using var response = await _Http.SendAsync(request, cancellationToken);
        // Only the status is checked, and any body on success is ignored, so a failure surfaces
        // solely as the reader's HttpRequestException.
        await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto> CorrectEmailAsync(
        RenriLia.Plus.Contracts.CustomerRequests.CorrectCustomerRequestEmailRequest body,
        CancellationToken cancellationToken = default)
    {
        // Posts to a fixed path with no id segment, sending only the JSON body, and returns the
        // result DTO from the response.
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            "api/v1/customerrequests/admin/correct-email");
        request.Content = System.Net.Http.Json.JsonContent.Create(body);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<
            RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto> SendDuplicateAsync(
        RenriLia.Plus.Contracts.CustomerRequests.SendCustomerRequestDuplicateRequest body,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            "api/v1/customerrequests/admin/duplicate");
        request.Content = System.Net.Http.Json.JsonContent.Create(body);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<
            RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto> SendToPaAsync(
        Guid requestId,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            $"api/v1/customerrequests/admin/{requestId:D}/send-to-pa");
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<
            RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto> MarkPaidAsync(
        Guid requestId,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            $"api/v1/customerrequests/admin/{requestId:D}/mark-paid");
        using var response = await _Http.SendAsync(request, cancellationToken);
        // Whatever result DTO the server sends is returned, and a JSON null body becomes an
        // InvalidOperationException in the reader.
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto> CompensateAsync(
        Guid requestId,
        RenriLia.Plus.Contracts.CustomerRequests.CompensateCustomerRequestAdminRequest confirmation,
        CancellationToken cancellationToken = default)
    {
        // Combines a path id with a JSON confirmation body; besides LinkCorrectionAsync, it is the
        // only id-addressed action here that sends content.
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            $"api/v1/customerrequests/admin/{requestId:D}/compensate");
        request.Content = System.Net.Http.Json.JsonContent.Create(confirmation);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<
            RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto>(
            response,
            cancellationToken);
    }

    public async Task<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto> LinkCorrectionAsync(
        Guid requestId,
        RenriLia.Plus.Contracts.CustomerRequests.LinkCustomerRequestCorrectionRequest body,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Post, $"api/v1/customerrequests/admin/{requestId:D}/link-correction");
        request.Content = System.Net.Http.Json.JsonContent.Create(body);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<RenriLia.Plus.Contracts.CustomerRequests.ProcessCustomerRequestAdminResultDto>(response, cancellationToken);
    }

    public async Task<bool> AnonymizeAsync(
        Guid requestId,
        CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Post,
            $"api/v1/customerrequests/admin/{requestId:D}/anonymize");
        using var response = await _Http.SendAsync(request, cancellationToken);
        // T is bool here, a value type, so the reader's null check cannot fire; false comes back
        // as a normal result rather than as an exception.
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<bool>(response, cancellationToken);
    }

    public async Task<bool> DeleteAsync(
        Guid requestId,
        CancellationToken cancellationToken = default)
    {
        // Uses HTTP DELETE on the request's own path rather than a POST action segment; as with
        // anonymize, the outcome is the boolean in the response body.
        using var request = _RequestContext.CreateTenantRequest(
            HttpMethod.Delete,
            $"api/v1/customerrequests/admin/{requestId:D}");
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<bool>(response, cancellationToken);
    }
}
