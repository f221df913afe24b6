/*
 * Holds a fiscal archive's header fields, totals, VAT lines and payment lines, and derives payment
 * aggregates by summing the payment lines again on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Résumé comptable d'une archive fiscale.
/// </summary>
public sealed record FiscalArchiveSummary(
    string? CompanyName,
    string? PosMachine,
    string? Identifier,
    string? Software,
    string? SoftwareVersion,
    string? Signature,
    DateTime? PeriodStart,
    DateTime? PeriodEnd,
    DateTime? CreatedAt,
    decimal TotalTtc,
    decimal TotalHt,
    decimal TotalVat,
    int TicketCount,
    int NoteCount,
    int ProofCount,
    int BillCount,
    IReadOnlyList<FiscalVatLine> VatBreakdown,
    IReadOnlyList<FiscalPaymentLine> Payments)
{
    /// <summary>
    /// Adds tickets, notes and proofs but not BillCount: 3 tickets, 1 note and 0 proofs give 4.
    /// </summary>
    public int DocumentCount => TicketCount + NoteCount + ProofCount;
    /// <summary>
    /// An empty Payments list gives 0 here and in the sums below.
    /// </summary>
    public int PaymentCount => Payments.Sum(line => line.Count);
    /// <summary>
    /// Sums each line's Amount + Tips - Excess; a line of 100, 5 and 2 adds 103.
    /// </summary>
    public decimal PaymentTotal => Payments.Sum(line => line.Net);
    public decimal PaymentCollected => Payments.Sum(line => line.Amount);
    public decimal PaymentTips => Payments.Sum(line => line.Tips);
    public decimal PaymentExcess => Payments.Sum(line => line.Excess);
}
