/*
 * Reaches the server's sealed fiscal archive, signature check and data retention endpoints as
 * typed async calls. Nearly every method sends no body. Its inputs go into the path or query, and
 * the reply goes through the private SendAsync<T>, which builds a tenant request and reads the
 * result with ReadRequiredAsync. VerifyArchiveTextAsync is the exception: it posts the archive
 * text as JSON. GetArchivesAsync assembles its optional filters with BuildQuery.
 */
using RenriLia.Plus.Contracts.FiscalArchives;
using RenriLia.Plus.Contracts.FiscalOperations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RenriLia.Plus.ApiClient;

/// <summary>Client typé des archives fiscales scellées.</summary>
public sealed class FiscalOperationsApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext) : IFiscalOperationsApiService
{
    /// <summary>
    /// Shared by every call; each method builds and disposes its own request and response around
    /// it.
    /// </summary>
    private readonly HttpClient _Http = http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext = requestContext;

    public Task<IReadOnlyList<FiscalArchiveListItemDto>> GetArchivesAsync(
        string? posMachineName = null,
        string? periodType = null,
        DateTime? from = null,
        DateTime? to = null,
        bool activeOnly = true,
        CancellationToken cancellationToken = default)
    {
        // Dates go out in round-trip o format, whose colons EscapeDataString turns into %3A.
        // activeOnly is always sent, as true or false, so this query is never empty. With only a
        // machine named Caisse 1 it reads ?posMachineName=Caisse%201&activeOnly=true.
        var query = BuildQuery(
            ("posMachineName", posMachineName),
            ("periodType", periodType),
            ("from", from?.ToString("o")),
            ("to", to?.ToString("o")),
            ("activeOnly", activeOnly ? "true" : "false"));
        return SendAsync<IReadOnlyList<FiscalArchiveListItemDto>>(HttpMethod.Get, $"api/v1/fiscaloperations/archives{query}", cancellationToken);
    }

    /// <summary>
    /// The D format writes the id with hyphens; the signatures route below uses the same form.
    /// </summary>
    public Task<FiscalArchiveDetailDto> GetArchiveAsync(Guid archiveId, CancellationToken cancellationToken = default)
        => SendAsync<FiscalArchiveDetailDto>(HttpMethod.Get, $"api/v1/fiscaloperations/archives/{archiveId:D}", cancellationToken);

    public Task<FiscalSignatureReport> VerifyArchiveSignaturesAsync(Guid archiveId, CancellationToken cancellationToken = default)
        => SendAsync<FiscalSignatureReport>(HttpMethod.Get, $"api/v1/fiscaloperations/archives/{archiveId:D}/signatures", cancellationToken);

    /// <summary>
    /// The only call here with a body. previousData may stay null, and both strings are wrapped in
    /// VerifyFiscalArchiveRequest.
    /// </summary>
    public async Task<FiscalSignatureReport> VerifyArchiveTextAsync(string data, string? previousData = null, CancellationToken cancellationToken = default)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/fiscalsignatures");
        request.Content = JsonContent.Create(new VerifyFiscalArchiveRequest(data, previousData));
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<FiscalSignatureReport>(response, cancellationToken);
    }

    /// <summary>
    /// Both delays are sent as plain integers, with no range check in the client.
    /// </summary>
    public Task<RetentionStatusDto> GetRetentionStatusAsync(
        int anonymizationDelayYears,
        int retentionDelayYears,
        CancellationToken cancellationToken = default)
        => SendAsync<RetentionStatusDto>(
            HttpMethod.Get,
            $"api/v1/fiscaloperations/retention/status?anonymizationDelayYears={anonymizationDelayYears}&retentionDelayYears={retentionDelayYears}",
            cancellationToken);

    /// <summary>
    /// The retention clean-ups are POSTs with no body; their only inputs are query values.
    /// </summary>
    public Task<FiscalArchiveCleanupResultDto> CleanObsoleteFiscalArchivesAsync(CancellationToken cancellationToken = default)
        => SendAsync<FiscalArchiveCleanupResultDto>(HttpMethod.Post, "api/v1/fiscaloperations/retention/fiscal-archives/clean", cancellationToken);

    public Task<CountResultDto> AnonymizeCompletedRequestsAsync(
        int anonymizationDelayYears,
        CancellationToken cancellationToken = default)
        => SendAsync<CountResultDto>(
            HttpMethod.Post,
            $"api/v1/fiscaloperations/retention/customer-requests/anonymize?anonymizationDelayYears={anonymizationDelayYears}",
            cancellationToken);

    public Task<CountResultDto> HardDeleteRequestsAsync(
        int retentionDelayYears,
        CancellationToken cancellationToken = default)
        => SendAsync<CountResultDto>(
            HttpMethod.Post,
            $"api/v1/fiscaloperations/retention/customer-requests/delete?retentionDelayYears={retentionDelayYears}",
            cancellationToken);

    public Task<CountResultDto> CleanObsoleteNoEInvoicingRequestsAsync(CancellationToken cancellationToken = default)
        => SendAsync<CountResultDto>(HttpMethod.Post, "api/v1/fiscaloperations/retention/no-einvoicing/clean", cancellationToken);

    /// <summary>
    /// Drops parameters whose value is null, empty or whitespace, escapes values but not names, and
    /// joins the rest with &amp;. When nothing is left it returns an empty string instead of a lone
    /// ?.
    /// </summary>
    private static string BuildQuery(params (string Name, string? Value)[] parameters)
    {
        var values = parameters
            .Where(parameter => !string.IsNullOrWhiteSpace(parameter.Value))
            .Select(parameter => $"{parameter.Name}={Uri.EscapeDataString(parameter.Value!)}");
        var query = string.Join("&", values);
        return string.IsNullOrEmpty(query) ? string.Empty : "?" + query;
    }

    /// <summary>
    /// The await before return keeps the response alive until ReadRequiredAsync has read it.
    /// </summary>
    private async Task<T> SendAsync<T>(HttpMethod method, string requestUri, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = _RequestContext.CreateTenantRequest(method, requestUri);
        using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<T>(response, cancellationToken);
    }
}
