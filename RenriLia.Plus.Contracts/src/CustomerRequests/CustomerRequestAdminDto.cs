/*
 * Carries one customer request as a single immutable value, grouping its status and display
 * status, raw payload and result file, document totals and VAT breakdown, e-invoicing and PA
 * submission state, deletion and anonymization markers, requester details and email and attempt
 * tracking.
 */
using System;
using RenriLia.Plus.Contracts.EInvoice;

namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>
/// Parameters after Requester have defaults, so positional construction may omit them: Origin
/// becomes "Portal", AttemptCount 0 and every flag false. Record equality compares
/// ResultFileContent by array reference, not by its bytes.
/// </summary>
public sealed record CustomerRequestAdminDto(
    Guid Id,
    string PosMachineName,
    string? TicketId,
    string? RequestType,
    string Status,
    CustomerRequestDisplayStatusDto DisplayStatus,
    string? Payload,
    string? SecureToken,
    byte[]? ResultFileContent,
    string? ErrorMessage,
    DateTime CreatedAt,
    DateTime? ProcessedAt,
    string? DocumentNumber,
    decimal? TotalExclTax,
    decimal? TotalTax,
    decimal? TotalInclTax,
    string? VatBreakdown,
    string? FacturXProfile,
    string? EInvoicingFormat,
    string? GeneratedXml,
    bool IsSentToPA,
    string? PAStatus,
    string? PAResponse,
    DateTime? SentToPAAt,
    bool IsMarkedForDeletion,
    DateTime? DeletionMarkedAt,
    bool IsAnonymized,
    DateTime? AnonymizedAt,
    bool IsDeleted,
    DateTime? DeletedAt,
    CustomerRequestPayloadDto Requester,
    string Origin = "Portal",
    string? CreatedBy = null,
    DateTime? AcknowledgmentSentAt = null,
    DateTime? DocumentEmailSentAt = null,
    string? LastEmailError = null,
    int AttemptCount = 0,
    DateTime? LastAttemptAt = null,
    string? InvoicingFrame = null,
    bool CanSendToPA = false,
    string? CompensationDocumentNumber = null,
    bool IsMerchantEmailError = false,
    EInvoiceValidationStateDto? InvoiceValidation = null,
    string? BillingStage = null,
    bool CanMarkPaid = false);
