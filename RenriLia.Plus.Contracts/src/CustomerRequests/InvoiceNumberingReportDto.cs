/*
 * Holds a snapshot of invoice number states, any error strings and the UTC instant it reflects,
 * plus a fixed French scope text.
 */
using System;
using System.Collections.Generic;

namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>Invoice numbering state at a point in time.</summary>
public sealed record InvoiceNumberingReportDto(
    IReadOnlyList<InvoiceNumberStateDto> Numbers,
    IReadOnlyList<string> Errors,
    DateTime AsOfUtc)
{
    public const string ScopeFr = "La caisse numérote les factures et contrôle leur suite. "
        + "Ce volet suit les factures passées par Plus.";
}
