/*
 * Wraps the server's VAT e-reporting endpoints in typed async calls over a shared HttpClient.
 * Every method gets its request from CreateTenantRequest on the request context, sends it, and
 * hands the response to RenriLiaPlusApiResponseReader. JSON results are read with
 * ReadRequiredAsync. The XML and CSV downloads instead call EnsureSuccessAsync, then read the raw
 * bytes and take a file name from Content-Disposition. Writes send their DTO as a JSON body,
 * through the generic SendAsync helper or an inline copy of it, and deletes use DELETE with a JSON
 * body rather than identifiers in the URL. Each request and response is disposed when its method
 * returns.
 */
using RenriLia.Plus.Contracts.EReporting;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RenriLia.Plus.ApiClient;

/// <summary>Client typé de l'espace e-reporting TVA du serveur de référence.</summary>
public sealed class EReportingApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext) : IEReportingApiService
{
    /// <summary>
    /// Shared by every call; this class never disposes it, so its lifetime belongs to whoever
    /// injected it.
    /// </summary>
    private readonly HttpClient _Http = http;
    /// <summary>
    /// Source of each outgoing request: every endpoint starts from CreateTenantRequest rather than
    /// building an HttpRequestMessage directly.
    /// </summary>
    private readonly IRenriLiaPlusApiRequestContext _RequestContext = requestContext;
    /// <summary>
    /// Response header that must carry the XML digest; DownloadXmlAsync rejects a response without
    /// a non-blank value in it.
    /// </summary>
    private const string XmlHashHeader = "X-Content-SHA256";

    /// <summary>
    /// The year goes into the query as a plain integer, so a year of N yields dashboard?year=N.
    /// </summary>
    public async Task<EReportingDashboardDto> GetDashboardAsync(int year, CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, $"api/v1/ereporting/dashboard?year={year}");
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        // The await must stay inside the method: returning the task directly would let the using
        // declarations dispose the response before ReadRequiredAsync finishes reading it.
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<EReportingDashboardDto>(response, cancellationToken);
    }

    /// <summary>
    /// A null machine becomes an empty string before escaping, so the query still carries machine=
    /// with no value. A name such as Caisse 1 is sent as Caisse%201. The date keeps only its day
    /// part, in yyyy-MM-dd form.
    /// </summary>
    public async Task<EReportingDayViewDto> GetDayViewAsync(DateTime date, string machine, CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(
            HttpMethod.Get,
            $"api/v1/ereporting/day?date={date:yyyy-MM-dd}&machine={Uri.EscapeDataString(machine ?? string.Empty)}");
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<EReportingDayViewDto>(response, cancellationToken);
    }

    /// <summary>
    /// Posts the processing request as JSON; RectifyAsync below has the same shape and returns the
    /// same result type.
    /// </summary>
    public async Task<ProcessEReportingResultDto> ProcessAsync(ProcessEReportingRequestDto body, CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/ereporting/process");
        request.Content = JsonContent.Create(body);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<ProcessEReportingResultDto>(response, cancellationToken);
    }

    /// <summary>
    /// Differs from ProcessAsync only by its endpoint and request type; both read the reply as
    /// ProcessEReportingResultDto.
    /// </summary>
    public async Task<ProcessEReportingResultDto> RectifyAsync(RectifyEReportingPeriodRequestDto body, CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/ereporting/rectify");
        request.Content = JsonContent.Create(body);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<ProcessEReportingResultDto>(response, cancellationToken);
    }

    /// <summary>
    /// The default name applies only when the server sends no Content-Disposition name; the N
    /// format writes the id as 32 hex digits without hyphens.
    /// </summary>
    public Task<EReportingXmlFile> DownloadSubmissionXmlAsync(Guid submissionId, CancellationToken cancellationToken = default)
        => DownloadXmlAsync(
            $"api/v1/ereporting/submissions/{submissionId}/xml",
            $"ereporting_{submissionId:N}.xml",
            cancellationToken);

    /// <summary>
    /// Both dates are cut to their day, as yyyy-MM-dd in the query and yyyyMMdd in the fallback
    /// name, so any time of day on start or end is never sent.
    /// </summary>
    public Task<EReportingXmlFile> DownloadPreviewXmlAsync(DateTime start, DateTime end, CancellationToken cancellationToken = default)
        => DownloadXmlAsync(
            $"api/v1/ereporting/preview-xml?start={start:yyyy-MM-dd}&end={end:yyyy-MM-dd}",
            $"ereporting_{start:yyyyMMdd}_{end:yyyyMMdd}_apercu.xml",
            cancellationToken);

    /// <summary>
    /// Shared by both XML downloads. It runs the status through EnsureSuccessAsync, reads the whole
    /// body into memory, and requires the digest header before it picks a file name.
    /// </summary>
    private async Task<EReportingXmlFile> DownloadXmlAsync(string path, string defaultFileName, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, path);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);
        var content = await response.Content.ReadAsByteArrayAsync(cancellationToken);
        // Only the first value of a repeated header is kept; a missing header and a blank value
        // both lead to the exception below.
        var hash = response.Headers.TryGetValues(XmlHashHeader, out var values)
            ? values.FirstOrDefault()
            : null;
        if (string.IsNullOrWhiteSpace(hash))
        {
            // The exception carries the response's status code, and the bytes already read are
            // dropped.
            throw new HttpRequestException(
                "L'empreinte du XML n'a pas été fournie par le serveur.",
                null,
                response.StatusCode);
        }

        // FileNameStar, the encoded filename* parameter, wins over the plain filename. The plain
        // one has its surrounding quotes trimmed, so "a.xml" becomes a.xml. With neither, the
        // caller's default applies. The hash is passed on as the server sent it.
        var fileName = response.Content.Headers.ContentDisposition?.FileNameStar
                       ?? response.Content.Headers.ContentDisposition?.FileName?.Trim('"')
                       ?? defaultFileName;
        return new EReportingXmlFile(content, fileName, hash);
    }

    public Task<EReportingManualSaveResultDto> SaveJustificationAsync(
        SaveEReportingJustificationRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Post, "api/v1/ereporting/justifications", body, cancellationToken);

    /// <summary>
    /// Inline form of SendAsync&lt;T&gt; for the bulk endpoint, with the same POST, JSON body and
    /// required read.
    /// </summary>
    public async Task<EReportingBulkJustificationResultDto> SaveJustificationsAsync(
        EReportingBulkJustificationRequestDto body,
        CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/ereporting/justifications/bulk");
        request.Content = JsonContent.Create(body);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<EReportingBulkJustificationResultDto>(response, cancellationToken);
    }

    /// <summary>
    /// Uses DELETE with the identifying DTO in a JSON body; the invoice, settlement, purchase and
    /// correction deletes below do the same.
    /// </summary>
    public Task<EReportingManualSaveResultDto> DeleteJustificationAsync(
        DeleteEReportingJustificationRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Delete, "api/v1/ereporting/justifications", body, cancellationToken);

    /// <summary>
    /// Only the calendar day of date reaches the query.
    /// </summary>
    public async Task<EReportingManualInvoiceDayDto> GetManualInvoicesAsync(
        DateTime date,
        CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(
            HttpMethod.Get,
            $"api/v1/ereporting/invoices?date={date:yyyy-MM-dd}");
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<EReportingManualInvoiceDayDto>(response, cancellationToken);
    }

    public Task<EReportingManualSaveResultDto> SaveManualInvoiceAsync(
        SaveEReportingInvoiceRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Post, "api/v1/ereporting/invoices", body, cancellationToken);

    public Task<EReportingManualSaveResultDto> DeleteManualInvoiceAsync(
        DeleteEReportingInvoiceRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Delete, "api/v1/ereporting/invoices", body, cancellationToken);

    public Task<EReportingManualSaveResultDto> SaveManualSettlementAsync(
        SaveEReportingSettlementRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Post, "api/v1/ereporting/settlements", body, cancellationToken);

    public Task<EReportingManualSaveResultDto> DeleteManualSettlementAsync(
        DeleteEReportingSettlementRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Delete, "api/v1/ereporting/settlements", body, cancellationToken);

    /// <summary>
    /// file is escaped in the query but used as-is in the fallback name, so a file of ventes with
    /// no Content-Disposition yields ereporting_ventes.csv. The name choice repeats
    /// DownloadXmlAsync's, without the digest check.
    /// </summary>
    public async Task<EReportingCsvDownload> DownloadCsvAsync(string file, DateTime start, DateTime end, CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get,
            $"api/v1/ereporting/export?file={Uri.EscapeDataString(file)}&start={start:yyyy-MM-dd}&end={end:yyyy-MM-dd}");
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);
        byte[] content = await response.Content.ReadAsByteArrayAsync(cancellationToken);
        string fileName = response.Content.Headers.ContentDisposition?.FileNameStar
                       ?? response.Content.Headers.ContentDisposition?.FileName?.Trim('"')
                       ?? $"ereporting_{file}.csv";
        return new(content, fileName);
    }

    // ---- Achats ------------------------------------------------------

    public Task<EReportingManualSaveResultDto> SaveManualPurchaseAsync(
        SaveEReportingPurchaseRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Post, "api/v1/ereporting/purchases", body, cancellationToken);

    public Task<EReportingManualSaveResultDto> DeleteManualPurchaseAsync(
        DeleteEReportingPurchaseRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Delete, "api/v1/ereporting/purchases", body, cancellationToken);

    // ---- Corrections TVA ---------------------------------------------

    public Task<EReportingManualSaveResultDto> SaveCorrectionAsync(
        SaveEReportingCorrectionRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Post, "api/v1/ereporting/corrections", body, cancellationToken);

    /// <summary>
    /// Deleting and confirming a correction take the same day DTO and differ only in HTTP method
    /// and path.
    /// </summary>
    public Task<EReportingManualSaveResultDto> DeleteCorrectionAsync(
        EReportingCorrectionDayRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Delete, "api/v1/ereporting/corrections", body, cancellationToken);

    public Task<EReportingManualSaveResultDto> ConfirmCorrectionAsync(
        EReportingCorrectionDayRequestDto body,
        CancellationToken cancellationToken = default)
        => SendAsync<EReportingManualSaveResultDto>(HttpMethod.Post, "api/v1/ereporting/corrections/confirm", body, cancellationToken);

    private async Task SendAsync(HttpMethod method, string uri, object body, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, uri);
        request.Content = JsonContent.Create(body);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);
    }

    /// <summary>
    /// Used by the one-line save and delete methods. The body is serialized with
    /// JsonContent.Create, and the reply must deserialize to T through ReadRequiredAsync.
    /// </summary>
    private async Task<T> SendAsync<T>(HttpMethod method, string uri, object body, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, uri);
        request.Content = JsonContent.Create(body);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
    }
}
