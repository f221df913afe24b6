using System;
using System.Collections.Generic;

namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>Public state of one invoice number.</summary>
public sealed record InvoiceNumberStateDto(
    string DocumentNumber,
    string TicketId,
    DateTime? IssuedAt,
    string Status,
    Guid? RequestId = null,
    string? CompensatingDocumentNumber = null,
    DateTime? CancelledAtUtc = null,
    string? Reason = null,
    string? Actor = null,
    DateTime? CheckedAtUtc = null,
    string Reconciliation = "NotChecked",
    string? SourceError = null,
    int SchemaVersion = 1,
    decimal? TotalDue = null,
    IReadOnlyDictionary<string, decimal>? CreditNotes = null);
