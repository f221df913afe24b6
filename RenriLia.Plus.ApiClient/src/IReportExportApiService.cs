using RenriLia.Plus.Contracts.Reports;

namespace RenriLia.Plus.ApiClient;

public interface IReportExportApiService
{
    /// <summary>
    /// Downloads the Z report PDF for one printable section. Section PDFs use fixed native
    /// snapshot payloads and do not accept legacy print set payloads.
    /// </summary>
    Task<byte[]> ExportZReportSectionPdfAsync(
        ZReportSectionPdfExportRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the PDF as raw bytes.
    /// </summary>
    Task<byte[]> ExportReceiptPdfAsync(
        ReceiptPdfExportRequest request,
        CancellationToken cancellationToken = default);
}
