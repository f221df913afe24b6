/*
 * Declares asynchronous Pennylane lookups and signup: prefill from a signed payload, company
 * search and details, signup, and status by SIREN.
 */
using RenriLia.Plus.Contracts.Pennylane;

namespace RenriLia.Plus.ApiClient;

public interface IPennylaneApiService
{
    Task<PennylanePrefillDto> GetPrefillAsync(string signedPayload, CancellationToken cancellationToken = default);
    Task<IReadOnlyList<PennylaneCompanySearchDto>> SearchCompaniesAsync(string term, CancellationToken cancellationToken = default);
    /// <summary>
    /// Details come back as the same PennylaneCompanySearchDto used for each search result.
    /// </summary>
    Task<PennylaneCompanySearchDto> GetCompanyDetailsAsync(string siren, CancellationToken cancellationToken = default);
    Task<PennylaneSignupResult> SignupAsync(PennylaneSignupRequest request, CancellationToken cancellationToken = default);
    Task<PennylanePaStatusDto> GetStatusAsync(string siren, CancellationToken cancellationToken = default);
}
