/*
 * Client for the public customer portal endpoints: company verification, ticket bootstrap, request
 * submission and status lookup. Like the Pennylane public client, it sends on the bare HttpClient
 * without a tenant request context. POST calls read their result through
 * RenriLiaPlusApiResponseReader. GET calls map any non-success status to null. BuildQuery
 * assembles the query strings and drops blank parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriLia.Plus.Contracts.CustomerRequests;
using RenriLia.Plus.Contracts.Portal;

namespace RenriLia.Plus.ApiClient;

public sealed class PortalApiService : IPortalApiService
{
    private readonly HttpClient _Http;

    public PortalApiService(HttpClient http)
    {
        _Http = http;
    }

    /// <summary>
    /// Sends the request as JSON and returns the required verification result from the shared
    /// reader.
    /// </summary>
    public async Task<CompanyVerificationDto> VerifyCompanyAsync(CompanyVerificationRequest request, CancellationToken cancellationToken = default)
    {
        using HttpResponseMessage response = await _Http.PostAsJsonAsync("api/v1/portal/company-verification", request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<CompanyVerificationDto>(response, cancellationToken);
    }

    public async Task<PortalBootstrapDto?> GetTicketAsync(string encryptedData, string signature, CancellationToken cancellationToken = default)
    {
        // Encrypted data and signature travel as "d" and "s". A blank value is omitted, so the
        // server sees that parameter as missing.
        string query = BuildQuery(("d", encryptedData), ("s", signature));
        using HttpResponseMessage response = await _Http.GetAsync("api/v1/portal/ticket" + query, cancellationToken);
        // Non-success yields null, so a bad or expired ticket and a server error look the same to
        // the caller.
        return response.IsSuccessStatusCode
            ? await response.Content.ReadFromJsonAsync<PortalBootstrapDto>(cancellationToken)
            : null;
    }

    public async Task<PortalSubmitResult?> SubmitAsync(PortalSubmitRequest request, CancellationToken cancellationToken = default)
    {
        using HttpResponseMessage response = await _Http.PostAsJsonAsync("api/v1/portal/submit", request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<PortalSubmitResult>(response, cancellationToken);
    }

    public async Task<PortalStatusDto?> GetStatusAsync(string posId, string id, string token, CancellationToken cancellationToken = default)
    {
        // All three identifiers go in the query, and blank ones are dropped as in GetTicketAsync.
        string query = BuildQuery(("posId", posId), ("id", id), ("token", token));
        using HttpResponseMessage response = await _Http.GetAsync("api/v1/portal/status" + query, cancellationToken);
        return response.IsSuccessStatusCode
            ? await response.Content.ReadFromJsonAsync<PortalStatusDto>(cancellationToken)
            : null;
    }

    /// <summary>
    /// Keeps the given order and escapes each value. Example: ("d","a b"),("s","") gives
    /// "?d=a%20b". Names are not escaped, so they must already be URL-safe.
    /// </summary>
    private static string BuildQuery(params (string Name, string? Value)[] parameters)
    {
        IEnumerable<string> assignments = parameters
            .Where(p => string.IsNullOrWhiteSpace(p.Value) == false)
            .Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value!));
        string joined = string.Join("&", assignments);
        // With every value blank the result is empty, not a lone "?", so the route is left
        // unchanged.
        return string.IsNullOrEmpty(joined) ? string.Empty : "?" + joined;
    }
}
