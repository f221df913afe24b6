/*
 * Declares the asynchronous e-reporting operations. Callers can read a yearly dashboard or a view
 * for one date and machine, process or rectify periods, and download XML or CSV. They can also
 * save or delete manual justifications, invoices, settlements, purchases and corrections. Every
 * method returns a Task of a contract type from the EReporting namespace and accepts an optional
 * cancellation token that defaults to none. Eleven of the twenty methods return
 * EReportingManualSaveResultDto, so most manual edits can be handled through one result shape.
 */
using RenriLia.Plus.Contracts.EReporting;

namespace RenriLia.Plus.ApiClient;

public interface IEReportingApiService
{
    Task<EReportingDashboardDto> GetDashboardAsync(int year, CancellationToken cancellationToken = default);
    Task<EReportingDayViewDto> GetDayViewAsync(DateTime date, string machine, CancellationToken cancellationToken = default);
    /// <summary>
    /// Processing and rectification both return ProcessEReportingResultDto, so one result handler
    /// serves either path.
    /// </summary>
    Task<ProcessEReportingResultDto> ProcessAsync(ProcessEReportingRequestDto request, CancellationToken cancellationToken = default);
    Task<ProcessEReportingResultDto> RectifyAsync(RectifyEReportingPeriodRequestDto request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Both XML downloads return EReportingXmlFile. This one selects the file by a submission Guid,
    /// while the next selects it by a start and end date instead.
    /// </summary>
    Task<EReportingXmlFile> DownloadSubmissionXmlAsync(Guid submissionId, CancellationToken cancellationToken = default);
    Task<EReportingXmlFile> DownloadPreviewXmlAsync(DateTime start, DateTime end, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> SaveJustificationAsync(SaveEReportingJustificationRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> DeleteJustificationAsync(DeleteEReportingJustificationRequestDto request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes many justifications in one request and returns its own bulk result type, unlike the
    /// single-item save and delete above.
    /// </summary>
    Task<EReportingBulkJustificationResultDto> SaveJustificationsAsync(EReportingBulkJustificationRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualInvoiceDayDto> GetManualInvoicesAsync(DateTime date, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> SaveManualInvoiceAsync(SaveEReportingInvoiceRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> DeleteManualInvoiceAsync(DeleteEReportingInvoiceRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> SaveManualSettlementAsync(SaveEReportingSettlementRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> DeleteManualSettlementAsync(DeleteEReportingSettlementRequestDto request, CancellationToken cancellationToken = default);
    /// <summary>
    /// The file to fetch is chosen by a free string name plus a start/end range, so an unknown name
    /// is only detected by whatever implements this.
    /// </summary>
    Task<EReportingCsvDownload> DownloadCsvAsync(string file, DateTime start, DateTime end, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> SaveManualPurchaseAsync(SaveEReportingPurchaseRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> DeleteManualPurchaseAsync(DeleteEReportingPurchaseRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> SaveCorrectionAsync(SaveEReportingCorrectionRequestDto request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Deleting and confirming a correction take the same day-level request DTO, while saving uses
    /// a separate SaveEReportingCorrectionRequestDto.
    /// </summary>
    Task<EReportingManualSaveResultDto> DeleteCorrectionAsync(EReportingCorrectionDayRequestDto request, CancellationToken cancellationToken = default);
    Task<EReportingManualSaveResultDto> ConfirmCorrectionAsync(EReportingCorrectionDayRequestDto request, CancellationToken cancellationToken = default);
}
