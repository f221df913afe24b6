/*
 * Addresses a receipt portal email by receipt number and POS id.
 */
namespace RenriLia.Plus.Contracts.Reports;

public sealed record SendReceiptPortalEmailRequest(
    string Email,
    string ReceiptNumber,
    string PosId);
