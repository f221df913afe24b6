/*
 * Declares asynchronous receipt operations. It fetches sales orders by filter and object data by
 * request, prints client- or server-side, and sends receipt or portal emails. It also resolves a
 * portal URL from a receipt number and optional POS id.
 */
using Brimera.Objects;
using RenriLia.Plus.Contracts.Reports;

namespace RenriLia.Plus.ApiClient;

public interface IReceiptsApiService
{
    Task<IReadOnlyList<SalesOrder>> GetSalesOrdersAsync(
        SalesOrderFilter filter,
        CancellationToken cancellationToken = default);

    Task<SalesOrderObjectData> GetSalesOrderObjectDataAsync(
        SalesOrderObjectDataRequest request,
        CancellationToken cancellationToken = default);

    Task<SalesOrderPrintResult> ClientPrintReceiptAsync(
        ClientPrintReceiptRequest request,
        CancellationToken cancellationToken = default);

    Task<CommonPrintResult> ServerPrintAsync(
        PrintRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Both email sends return a plain Task, so success is only signalled by completing without an
    /// exception.
    /// </summary>
    Task SendReceiptEmailAsync(
        SendReceiptEmailRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the URL as a bare string; posId may be null.
    /// </summary>
    Task<string> GetPortalUrlAsync(
        string receiptNumber,
        string? posId,
        CancellationToken cancellationToken = default);

    Task SendReceiptPortalEmailAsync(
        SendReceiptPortalEmailRequest request,
        CancellationToken cancellationToken = default);
}
