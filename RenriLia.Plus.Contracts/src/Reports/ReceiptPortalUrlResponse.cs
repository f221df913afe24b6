/*
 * Wraps the single URL string returned for a receipt portal request.
 */
namespace RenriLia.Plus.Contracts.Reports;

public sealed record ReceiptPortalUrlResponse(
    string Url);
