/*
 * Wraps the general-settings HTTP routes so callers get typed calls instead of raw requests. Each
 * public method picks a verb, a route and an optional body, then hands them to SendAsync.
 * SendAsync builds a tenant-scoped request through the injected request context, attaches the
 * body, sends it on the shared HttpClient and passes the response to
 * RenriLiaPlusApiResponseReader. Every call, including asset upload and delete, returns the full
 * GeneralSettingsDto as the server sends it back, so callers can replace their copy after any
 * change.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriLia.Plus.Contracts.Settings;

namespace RenriLia.Plus.ApiClient;

/// <summary>
/// Holds no settings state of its own. Both fields are set once in the constructor and only read
/// afterwards.
/// </summary>
public sealed class GeneralSettingsApiService : IGeneralSettingsApiService
{
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public GeneralSettingsApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public Task<GeneralSettingsDto> GetSettingsAsync(CancellationToken cancellationToken = default)
    {
        // The null body means SendAsync sends the GET with no content at all.
        return SendAsync<GeneralSettingsDto>(HttpMethod.Get, "api/v1/generalsettings", body: null, cancellationToken);
    }

    /// <summary>
    /// The bool is wrapped in a request record so it goes out as a JSON object rather than a bare
    /// value.
    /// </summary>
    public Task<GeneralSettingsDto> UpdateElectronicFiscalModuleAsync(bool isEnabled, CancellationToken cancellationToken = default)
    {
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Put,
            "api/v1/generalsettings/electronic-fiscal-module",
            new UpdateElectronicFiscalModuleRequest(isEnabled),
            cancellationToken);
    }

    public Task<GeneralSettingsDto> UpdateEReportingSwitchAsync(bool isEnabled, CancellationToken cancellationToken = default)
    {
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Put,
            "api/v1/generalsettings/e-reporting-switch",
            new UpdateEReportingSwitchRequest(isEnabled),
            cancellationToken);
    }

    public Task<GeneralSettingsDto> UpdateEReportingAsync(UpdateGeneralEReportingSettingsRequest request, CancellationToken cancellationToken = default)
    {
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Put,
            "api/v1/generalsettings/e-reporting",
            request,
            cancellationToken);
    }

    public Task<GeneralSettingsDto> UpdateCustomerRequestsAsync(UpdateGeneralCustomerRequestsSettingsRequest request, CancellationToken cancellationToken = default)
    {
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Put,
            "api/v1/generalsettings/customer-requests",
            request,
            cancellationToken);
    }

    public Task<GeneralSettingsDto> UpdateLegalTextsAsync(UpdateGeneralLegalTextsRequest request, CancellationToken cancellationToken = default)
    {
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Put,
            "api/v1/generalsettings/legal-texts",
            request,
            cancellationToken);
    }

    public Task<GeneralSettingsDto> UpdatePortalCustomizationAsync(UpdateGeneralPortalCustomizationRequest request, CancellationToken cancellationToken = default)
    {
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Put,
            "api/v1/generalsettings/portal-customization",
            request,
            cancellationToken);
    }

    public Task<GeneralSettingsDto> UpdatePortalBrandingAsync(UpdateGeneralPortalBrandingRequest request, CancellationToken cancellationToken = default)
    {
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Put,
            "api/v1/generalsettings/portal-branding",
            request,
            cancellationToken);
    }

    /// <summary>
    /// Sends the file as multipart form data under the field name "file" with the caller's file
    /// name, at a route ending in the escaped kind.
    /// </summary>
    public Task<GeneralSettingsDto> UploadPortalAssetAsync(string kind, Stream content, string fileName, string? contentType, CancellationToken cancellationToken = default)
    {
        StreamContent fileContent = new StreamContent(content);
        // The Content-Type header is set only when a non-blank type is given. Otherwise the part
        // goes out without a media type of its own.
        if (string.IsNullOrWhiteSpace(contentType) == false)
        {
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);
        }

        MultipartFormDataContent multipart = new MultipartFormDataContent
        {
            { fileContent, "file", fileName }
        };
        return SendAsync<GeneralSettingsDto>(
            HttpMethod.Post,
            "api/v1/generalsettings/portal-assets/" + Uri.EscapeDataString(kind),
            multipart,
            cancellationToken);
    }

    public Task<GeneralSettingsDto> DeletePortalAssetAsync(string kind, CancellationToken cancellationToken = default)
    {
        // Uses the same escaped-kind route as the upload, with DELETE and no body.
        return SendAsync<GeneralSettingsDto>(HttpMethod.Delete, "api/v1/generalsettings/portal-assets/" + Uri.EscapeDataString(kind), body: null, cancellationToken);
    }

    /// <summary>
    /// Shared send path for every method here. The request and response are disposed when this
    /// method returns. Disposing the request also disposes the content it owns, including the
    /// multipart wrapper built for an upload.
    /// </summary>
    private async Task<T> SendAsync<T>(HttpMethod method, string requestUri, object? body, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, requestUri);
        if (body != null)
        {
            // Content that is already an HttpContent, such as the multipart upload, is attached as
            // is. Any other object is serialized to JSON. Without this check the multipart object
            // would itself be serialized as JSON.
            request.Content = body as HttpContent ?? JsonContent.Create(body);
        }

        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        // The reader is awaited here rather than its task being returned. This keeps the response
        // alive until it has been read.
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
    }
}
