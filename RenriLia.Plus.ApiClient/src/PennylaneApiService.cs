/*
 * Client for the public Pennylane endpoints. It uses only the HttpClient, with no tenant request
 * context, so these requests carry none of the tenant setup the other clients add. Each method
 * builds its query with escaped values and handles failures its own way. Some return null or an
 * empty list on a non-success status. Others defer to RenriLiaPlusApiResponseReader, so callers
 * must handle both null results and whatever that reader does with errors.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriLia.Plus.Contracts.Pennylane;

namespace RenriLia.Plus.ApiClient;

public sealed class PennylaneApiService : IPennylaneApiService
{
    private readonly HttpClient _Http;

    public PennylaneApiService(HttpClient http)
    {
        _Http = http;
    }

    public async Task<PennylanePrefillDto?> GetPrefillAsync(string signedPayload, CancellationToken cancellationToken = default)
    {
        // The signed payload goes in the "d" query parameter, escaped so characters such as '+' or
        // '=' survive.
        string route = "api/v1/pennylane/public/prefill?d=" + Uri.EscapeDataString(signedPayload);
        using HttpResponseMessage response = await _Http.GetAsync(route, cancellationToken);
        // Any non-success status yields null with no body read, so a caller cannot tell the
        // failure causes apart.
        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        // A body is read unless Content-Length is known to be zero. A response declared empty
        // yields null.
        PennylanePrefillDto? prefill = response.Content.Headers.ContentLength is null or > 0
            ? await response.Content.ReadFromJsonAsync<PennylanePrefillDto>(cancellationToken)
            : null;
        return prefill;
    }

    public async Task<IReadOnlyList<PennylaneCompanySearchDto>> SearchCompaniesAsync(string term, CancellationToken cancellationToken = default)
    {
        string route = "api/v1/pennylane/public/search?q=" + Uri.EscapeDataString(term);
        using HttpResponseMessage response = await _Http.GetAsync(route, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            // Failure yields an empty array, not null, so callers can enumerate the result without
            // a check.
            return System.Array.Empty<PennylaneCompanySearchDto>();
        }

        List<PennylaneCompanySearchDto>? companies = await response.Content.ReadFromJsonAsync<List<PennylaneCompanySearchDto>>(cancellationToken);
        // A JSON body of null deserializes to null and is also turned into an empty list.
        return companies ?? new List<PennylaneCompanySearchDto>();
    }

    public async Task<PennylaneCompanySearchDto?> GetCompanyDetailsAsync(string siren, CancellationToken cancellationToken = default)
    {
        string route = "api/v1/pennylane/public/company-details?siren=" + Uri.EscapeDataString(siren);
        using HttpResponseMessage response = await _Http.GetAsync(route, cancellationToken);
        // A 204 is checked before the reader so that "no company" becomes null. Other statuses go
        // to ReadRequiredAsync.
        if (response.StatusCode == HttpStatusCode.NoContent)
        {
            return null;
        }

        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<PennylaneCompanySearchDto>(response, cancellationToken);
    }

    public async Task<PennylaneSignupResult?> SignupAsync(PennylaneSignupRequest request, CancellationToken cancellationToken = default)
    {
        using HttpResponseMessage response = await _Http.PostAsJsonAsync("api/v1/pennylane/public/signup", request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<PennylaneSignupResult>(response, cancellationToken);
    }

    public async Task<PennylanePaStatusDto?> GetStatusAsync(string siren, CancellationToken cancellationToken = default)
    {
        string route = "api/v1/pennylane/public/status?siren=" + Uri.EscapeDataString(siren);
        using HttpResponseMessage response = await _Http.GetAsync(route, cancellationToken);
        // Mirrors the prefill pattern: a success body is deserialized, and any failure status
        // returns null.
        return response.IsSuccessStatusCode
            ? await response.Content.ReadFromJsonAsync<PennylanePaStatusDto>(cancellationToken)
            : null;
    }
}
