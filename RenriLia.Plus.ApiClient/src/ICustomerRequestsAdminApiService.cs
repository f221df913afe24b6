/*
 * Declares the admin operations on customer requests: company verification, a yearly dashboard, a
 * monthly invoice numbering report, creation, and a set of actions on a single request. Most
 * actions take the request's Guid or a request object and return a
 * ProcessCustomerRequestAdminResultDto. The tracking email returns no value, while anonymize and
 * delete report their outcome as a bool.
 */
namespace RenriLia.Plus.ApiClient;

using RenriLia.Plus.Contracts.CustomerRequests;

public interface ICustomerRequestsAdminApiService
{
	/// <summary>
	/// The result type is nullable, so callers must handle a verification that comes back without
	/// company data.
	/// </summary>
	Task<CompanyVerificationDto?> VerifyCompanyAsync(CompanyVerificationRequest request, CancellationToken cancellationToken = default);
	Task<CustomerRequestsAdminDashboardDto> GetDashboardAsync(int year, CancellationToken cancellationToken = default);
	Task<InvoiceNumberingReportDto> GetInvoiceNumberingAsync(int year, int month, CancellationToken cancellationToken = default);
	Task<CustomerRequestAdminDto> CreateAsync(CreateCustomerRequestAdminRequest request, CancellationToken cancellationToken = default);
	Task<ProcessCustomerRequestAdminResultDto> ProcessAsync(Guid requestId, CancellationToken cancellationToken = default);
	Task SendTrackingEmailAsync(SendCustomerRequestTrackingEmailRequest request, CancellationToken cancellationToken = default);
	Task<ProcessCustomerRequestAdminResultDto> CorrectEmailAsync(CorrectCustomerRequestEmailRequest request, CancellationToken cancellationToken = default);
	Task<ProcessCustomerRequestAdminResultDto> SendDuplicateAsync(SendCustomerRequestDuplicateRequest request, CancellationToken cancellationToken = default);
	Task<ProcessCustomerRequestAdminResultDto> SendToPaAsync(Guid requestId, CancellationToken cancellationToken = default);
	Task<ProcessCustomerRequestAdminResultDto> MarkPaidAsync(Guid requestId, CancellationToken cancellationToken = default);
	/// <summary>
	/// Besides the request id, compensation takes a separate confirmation object.
	/// </summary>
	Task<ProcessCustomerRequestAdminResultDto> CompensateAsync(Guid requestId, CompensateCustomerRequestAdminRequest confirmation, CancellationToken cancellationToken = default);
	Task<ProcessCustomerRequestAdminResultDto> LinkCorrectionAsync(Guid requestId, LinkCustomerRequestCorrectionRequest request, CancellationToken cancellationToken = default);
	Task<bool> AnonymizeAsync(Guid requestId, CancellationToken cancellationToken = default);
	Task<bool> DeleteAsync(Guid requestId, CancellationToken cancellationToken = default);
}
