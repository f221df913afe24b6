/*
 * Declares asynchronous operations over fiscal archives and data retention. It lists, reads and
 * verifies archives, reports retention status, and runs cleanup, anonymization and hard-delete
 * passes whose results come back as counts or a cleanup result. Each method accepts an optional
 * cancellation token.
 */
using RenriLia.Plus.Contracts.FiscalArchives;
using RenriLia.Plus.Contracts.FiscalOperations;

namespace RenriLia.Plus.ApiClient;

public interface IFiscalOperationsApiService
{
    /// <summary>
    /// Every filter is optional and defaults to null, except activeOnly, which defaults to true; a
    /// caller wanting inactive archives must pass false explicitly.
    /// </summary>
    Task<IReadOnlyList<FiscalArchiveListItemDto>> GetArchivesAsync(
        string? posMachineName = null,
        string? periodType = null,
        DateTime? from = null,
        DateTime? to = null,
        bool activeOnly = true,
        CancellationToken cancellationToken = default);

    Task<FiscalArchiveDetailDto> GetArchiveAsync(Guid archiveId, CancellationToken cancellationToken = default);

    Task<FiscalSignatureReport> VerifyArchiveSignaturesAsync(Guid archiveId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Verifies raw text rather than a stored archive; previousData may be omitted and then
    /// defaults to null.
    /// </summary>
    Task<FiscalSignatureReport> VerifyArchiveTextAsync(string data, string? previousData = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Both delays are whole years and must be supplied by the caller; there are no defaults.
    /// </summary>
    Task<RetentionStatusDto> GetRetentionStatusAsync(
        int anonymizationDelayYears,
        int retentionDelayYears,
        CancellationToken cancellationToken = default);

    Task<FiscalArchiveCleanupResultDto> CleanObsoleteFiscalArchivesAsync(CancellationToken cancellationToken = default);

    Task<CountResultDto> AnonymizeCompletedRequestsAsync(
        int anonymizationDelayYears,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes only the retention delay, whereas anonymization above takes only the anonymization
    /// delay.
    /// </summary>
    Task<CountResultDto> HardDeleteRequestsAsync(
        int retentionDelayYears,
        CancellationToken cancellationToken = default);

    Task<CountResultDto> CleanObsoleteNoEInvoicingRequestsAsync(CancellationToken cancellationToken = default);
}
