/*
 * Declares asynchronous portal operations: company verification, loading a ticket from encrypted
 * data plus signature, submission, and status lookup.
 */
using RenriLia.Plus.Contracts.CustomerRequests;
using RenriLia.Plus.Contracts.Portal;

namespace RenriLia.Plus.ApiClient;

public interface IPortalApiService
{
    Task<CompanyVerificationDto> VerifyCompanyAsync(
        CompanyVerificationRequest request,
        CancellationToken cancellationToken = default);

    Task<PortalBootstrapDto> GetTicketAsync(string encryptedData, string signature, CancellationToken cancellationToken = default);
    Task<PortalSubmitResult> SubmitAsync(PortalSubmitRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// The token is nullable, so status can be requested with only the POS and request identifiers.
    /// </summary>
    Task<PortalStatusDto> GetStatusAsync(string posId, string id, string? token, CancellationToken cancellationToken = default);

}
