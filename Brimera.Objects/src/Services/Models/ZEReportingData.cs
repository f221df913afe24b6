/*
 * Holds the serialisable values of the Z/E report and merges partial results into one.
 * ZEReportingData is the root: it nests a ZSalesInput and a ZServiceCollectionsInput beside its
 * own row lists and running totals. Add folds one part into another: lists are appended, amounts
 * summed, invoice maps keep the larger value, and some flags are OR-ed while others take the last
 * value. Orders and open deposits are deduplicated, and the oldest openings snapshot is kept.
 * IsInvoiceSettled reads the merged invoice maps, so it gives a final answer only after every part
 * is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects.Services.Models;

// Reporting data collected for the Z/E report. The renderer only lays out these values.

[DataContract]
public class ZAdvanceInvoiceRow
{
    // Advance invoice issued during the period.
    [DataMember] public string Reference { get; set; }
    [DataMember] public string Label { get; set; }
    [DataMember] public decimal Amount { get; set; }            // amount TTC
    [DataMember] public string Receipt { get; set; }            // associated receipt reference
    [DataMember] public string Order { get; set; }              // order number
    [DataMember] public bool ForCompany { get; set; }
    // Amounts per VAT rate.
    [DataMember] public List<ZRateAmount> Rates { get; set; } = new List<ZRateAmount>();
}

/// <summary>
/// Gross amount of an advance invoice at one VAT rate; a ZAdvanceInvoiceRow holds one entry per
/// rate in Rates.
/// </summary>
[DataContract]
public class ZRateAmount
{
    /// <summary>
    /// Stored as a fraction, not a percentage: ZEReportingFormat.Rate prints 0.2 as "20 %", and Net
    /// divides the gross amount by 1 + rate.
    /// </summary>
    [DataMember] public double Rate { get; set; }
    [DataMember] public decimal Ttc { get; set; }
}

// An advance invoice (deposit) deducted from a definitive order.
[DataContract]
public class ZDepositDeductionRow
{
    [DataMember] public string Deposit { get; set; }            // advance invoice reference
    [DataMember] public string Final { get; set; }              // definitive order reference
    [DataMember] public decimal Amount { get; set; }            // amount TTC
    [DataMember] public bool ForCompany { get; set; }
}

/// <summary>
/// One collected amount, used by Collections.Rows, Collections.GoodsRows and
/// InvoiceServicePayments.
/// </summary>
[DataContract]
public class ZCollectionRow
{
    [DataMember] public ZCollectionOrigin Origin { get; set; }
    [DataMember] public string Category { get; set; }
    [DataMember] public string Label { get; set; }
    /// <summary>
    /// For example, a Ttc of 120 at a Rate of 0.2 gives ZEReportingFormat.Net(120, 0.2) = 100.00,
    /// leaving 20.00 of VAT.
    /// </summary>
    [DataMember] public double Rate { get; set; }               // effective rate
    [DataMember] public decimal Ttc { get; set; }
    [DataMember] public DateTime? Date { get; set; }            // settlement date
    /// <summary>
    /// With EmitDefaultValue set to false, a false value is left out of the serialised form and
    /// reads back as false.
    /// </summary>
    [DataMember(EmitDefaultValue = false)] public bool PriorSale { get; set; }
}

/// <summary>
/// IsInvoiceSettled prefers InvoiceTotals with InvoicePaidToDate; it falls back on the InvoicesPaid
/// rows only when no positive total is known.
/// </summary>
[DataContract]
public class ZSalesInput
{
    // B2C sales rows.
    [DataMember] public List<ZSalesRow> B2C { get; set; } = new List<ZSalesRow>();
    // Invoiced sales to companies.
    [DataMember] public List<ZInvoicedSaleRow> B2B { get; set; } = new List<ZInvoicedSaleRow>();
    // Invoices paid in the period.
    [DataMember] public List<ZInvoicedSaleRow> InvoicedPaid { get; set; } = new List<ZInvoicedSaleRow>();
    // Invoice payments collected in the period.
    [DataMember] public List<ZInvoicedSaleRow> InvoicesPaid { get; set; } = new List<ZInvoicedSaleRow>();
    // Invoice totals by reference.
    [DataMember] public Dictionary<string, decimal> InvoiceTotals { get; set; } = new Dictionary<string, decimal>();
    // Total paid to date by invoice reference.
    [DataMember] public Dictionary<string, decimal> InvoicePaidToDate { get; set; } = new Dictionary<string, decimal>();
    // Invoice dates by reference.
    [DataMember] public Dictionary<string, DateTime> InvoiceDates { get; set; } = new Dictionary<string, DateTime>();
    // True when the invoice is fully paid: the amount paid to date reaches its known total, or,
    // without a known positive total, the invoice appears among the paid invoices.
    public bool IsInvoiceSettled(string reference)
        => !string.IsNullOrEmpty(reference) && (
            InvoiceTotals.TryGetValue(reference, out var total) && total > 0
                ? InvoicePaidToDate.TryGetValue(reference, out var paid) && paid >= total
                : InvoicesPaid.Any(r => r.Reference == reference));
    // Advance invoices issued.
    [DataMember] public List<ZAdvanceInvoiceRow> AdvanceInvoices { get; set; } = new List<ZAdvanceInvoiceRow>();
    [DataMember] public List<ZSalesRow> GrossAdjustments { get; set; } = new List<ZSalesRow>();
    [DataMember] public List<ZSalesRow> DisplayAdjustments { get; set; } = new List<ZSalesRow>();
    [DataMember] public List<ZInvoicedSaleRow> B2BDisplayAdjustments { get; set; } = new List<ZInvoicedSaleRow>();
    // Advance invoices (deposits) deducted from definitive orders.
    [DataMember] public List<ZDepositDeductionRow> DepositDeductions { get; set; } = new List<ZDepositDeductionRow>();
}

[DataContract]
public class ZCollectionTotals
{
    // Grand totals at the foot of the collections summary.
    [DataMember] public decimal TotalCollected { get; set; }
    [DataMember] public decimal SalesB2C { get; set; }
    [DataMember] public decimal InvoicePayments { get; set; }
    [DataMember] public decimal Tips { get; set; }
    [DataMember] public decimal GiftCardSales { get; set; }
    [DataMember] public decimal OffSales { get; set; }
    [DataMember] public decimal Excess { get; set; }
}

/// <summary>
/// When parts are merged, Rows and GoodsRows are appended, GoodsCollected is summed, and OnDebits
/// takes the value of the last part added.
/// </summary>
[DataContract]
public class ZServiceCollectionsInput
{
    [DataMember] public List<ZCollectionRow> Rows { get; set; } = new List<ZCollectionRow>();
    // Goods receipts.
    [DataMember] public List<ZCollectionRow> GoodsRows { get; set; } = new List<ZCollectionRow>();
    [DataMember] public bool OnDebits { get; set; }
    [DataMember] public decimal GoodsCollected { get; set; }
}

// One credit note of the report.
[DataContract]
public class ZEReportCreditNote
{
    [DataMember] public string Reference { get; set; }
    [DataMember] public string Label { get; set; }
    [DataMember] public decimal Amount { get; set; }
}

// One order of the report.
[DataContract]
public class ZEReportOrder
{
    [DataMember] public string Reference { get; set; }          // order number
    [DataMember] public string FileLabel { get; set; }
    [DataMember] public DateTime Date { get; set; }             // date of the order
    [DataMember] public string Label { get; set; }
    /// <summary>
    /// Add also compares this amount, with Reference and Date, to decide whether an order is
    /// already present.
    /// </summary>
    [DataMember] public decimal DepositReceived { get; set; }
}

// One category opening amount.
[DataContract]
public class ZEReportOpening
{
    [DataMember] public string Category { get; set; }
    [DataMember] public double Rate { get; set; }
    [DataMember] public bool IsB2B { get; set; }
    [DataMember] public int Kind { get; set; }
    [DataMember] public decimal Amount { get; set; }
    /// <summary>
    /// Add uses this value to spot repeated open deposits; a row whose Source is null is always
    /// added.
    /// </summary>
    [DataMember] public string Source { get; set; }
}

/// <summary>
/// Root of the report data. Each partial result is built as one instance, and the parts are folded
/// together with Add.
/// </summary>
[DataContract]
public class ZEReportingData
{
    /// <summary>
    /// Add appends into these nested lists, so the initialisers give a newly constructed instance
    /// empty targets.
    /// </summary>
    [DataMember] public ZSalesInput Sales { get; set; } = new ZSalesInput();
    [DataMember] public ZServiceCollectionsInput Collections { get; set; } = new ZServiceCollectionsInput();
    [DataMember] public List<ZCollectionRow> InvoiceServicePayments { get; set; } = new List<ZCollectionRow>();
    [DataMember] public List<ZInvoicedSaleRow> InvoicedFromAccounts { get; set; } = new List<ZInvoicedSaleRow>();
    [DataMember] public List<ZNotCollectedRow> NotCollected { get; set; } = new List<ZNotCollectedRow>();
    [DataMember] public List<ZEReportCreditNote> CreditNotes { get; set; } = new List<ZEReportCreditNote>();
    // Orders of the period.
    [DataMember] public List<ZEReportOrder> OrderBook { get; set; } = new List<ZEReportOrder>();
    // Category opening amounts.
    [DataMember] public List<ZEReportOpening> Openings { get; set; } = new List<ZEReportOpening>();
    // Outstanding deposit balances.
    [DataMember] public List<ZEReportOpening> OpenDeposits { get; set; } = new List<ZEReportOpening>();
    /// <summary>
    /// Add sums each decimal and int total from here down; VatOnDebits is overwritten with the
    /// value of the last part instead.
    /// </summary>
    [DataMember] public decimal ServiceDepositDeductions { get; set; }
    [DataMember] public decimal AdvancesReceived { get; set; }
    [DataMember] public decimal CancelledBeforePaymentAmount { get; set; }
    [DataMember] public int CancelledBeforePaymentCount { get; set; }
    [DataMember] public decimal GiftCardSales { get; set; }
    [DataMember] public decimal SettlementsAlreadyDeclared { get; set; }
    [DataMember] public decimal VoucherIssued { get; set; }
    [DataMember] public decimal VoucherUsed { get; set; }
    [DataMember] public decimal AccountAdvanceUsed { get; set; }
    [DataMember] public decimal AccountDeposits { get; set; }
    [DataMember] public decimal DepositPayments { get; set; }
    [DataMember] public decimal DepositDeductions { get; set; }
    [DataMember] public decimal AccountPostings { get; set; }
    [DataMember] public decimal InvoicePayments { get; set; }
    [DataMember] public decimal CollectedTotal { get; set; }
    [DataMember] public decimal CollectedTips { get; set; }
    [DataMember] public decimal CollectedExcess { get; set; }
    [DataMember] public decimal OffSalesSales { get; set; }
    [DataMember] public decimal OffSalesOnInvoices { get; set; }
    [DataMember] public decimal OffSalesInInvoicePayments { get; set; }
    [DataMember] public bool VatOnDebits { get; set; }
    // Merges a partial result into this one.
    public void Add(ZEReportingData other)
    {
        // A null part is ignored, and this instance stays unchanged.
        if (other == null) return;
        // OR-merged: once any part reports true, the merged result stays true.
        OpenServiceNotArchived |= other.OpenServiceNotArchived;
        OpenServiceExcluded |= other.OpenServiceExcluded;
        // These row lists are appended in merge order with no duplicate check.
        Sales.B2C.AddRange(other.Sales.B2C);
        Sales.GrossAdjustments.AddRange(other.Sales.GrossAdjustments);
        Sales.DisplayAdjustments.AddRange(other.Sales.DisplayAdjustments);
        Sales.B2BDisplayAdjustments.AddRange(other.Sales.B2BDisplayAdjustments);
        Sales.DepositDeductions.AddRange(other.Sales.DepositDeductions);
        Sales.B2B.AddRange(other.Sales.B2B);
        Sales.InvoicedPaid.AddRange(other.Sales.InvoicedPaid);
        Sales.InvoicesPaid.AddRange(other.Sales.InvoicesPaid);
        // Keeps the larger total per invoice. For example, if this part knows 100 and the incoming
        // one 80, the total stays 100.
        foreach (var kv in other.Sales.InvoiceTotals)
            Sales.InvoiceTotals[kv.Key] = Sales.InvoiceTotals.TryGetValue(kv.Key, out var t) ? Math.Max(t, kv.Value) : kv.Value;
        // Also keeps the larger amount per invoice. If paid-to-date is 40 here and 70 in the other
        // part, 70 remains; with a total of 100, IsInvoiceSettled then returns false because 70 <
        // 100.
        foreach (var kv in other.Sales.InvoicePaidToDate)
            Sales.InvoicePaidToDate[kv.Key] = Sales.InvoicePaidToDate.TryGetValue(kv.Key, out var t) ? Math.Max(t, kv.Value) : kv.Value;
        // Dates are not compared: the part merged last sets the date of an invoice.
        foreach (var kv in other.Sales.InvoiceDates)
            Sales.InvoiceDates[kv.Key] = kv.Value;
        Sales.AdvanceInvoices.AddRange(other.Sales.AdvanceInvoices);
        Collections.Rows.AddRange(other.Collections.Rows);
        Collections.GoodsCollected += other.Collections.GoodsCollected;
        // The last part merged decides this flag, so the order of Add calls matters here and for
        // VatOnDebits.
        Collections.OnDebits = other.Collections.OnDebits;
        NotCollected.AddRange(other.NotCollected);
        InvoicePayments += other.InvoicePayments;
        DepositPayments += other.DepositPayments;
        CollectedTotal += other.CollectedTotal;
        CollectedTips += other.CollectedTips;
        CollectedExcess += other.CollectedExcess;
        GiftCardSales += other.GiftCardSales;
        OffSalesSales += other.OffSalesSales;
        OffSalesOnInvoices += other.OffSalesOnInvoices;
        OffSalesInInvoicePayments += other.OffSalesInInvoicePayments;
        AccountPostings += other.AccountPostings;
        AccountAdvanceUsed += other.AccountAdvanceUsed;
        VoucherUsed += other.VoucherUsed;
        VoucherIssued += other.VoucherIssued;
        AccountDeposits += other.AccountDeposits;
        SettlementsAlreadyDeclared += other.SettlementsAlreadyDeclared;
        AdvancesReceived += other.AdvancesReceived;
        DepositDeductions += other.DepositDeductions;
        ServiceDepositDeductions += other.ServiceDepositDeductions;
        InvoicedFromAccounts.AddRange(other.InvoicedFromAccounts);
        InvoiceServicePayments.AddRange(other.InvoiceServicePayments);
        VatOnDebits = other.VatOnDebits;
        CreditNotes.AddRange(other.CreditNotes);
        CancelledBeforePaymentCount += other.CancelledBeforePaymentCount;
        CancelledBeforePaymentAmount += other.CancelledBeforePaymentAmount;
        // Orders already present are not added again.
        OrderBook.AddRange(other.OrderBook.Where(o => !OrderBook.Any(x =>
            x.Reference != null && x.Reference == o.Reference && x.Date == o.Date && x.DepositReceived == o.DepositReceived)).ToList());
        // The oldest openings snapshot is kept.
        if (OpeningsFrom == null || (other.OpeningsFrom != null && other.OpeningsFrom < OpeningsFrom))
        {
            // Copies the incoming rows into a new list, so Openings does not share the list object
            // with the other part. When this instance has no snapshot date yet, the other part's
            // rows are taken even if its date is also null.
            Openings = new List<ZEReportOpening>(other.Openings);
            OpeningsFrom = other.OpeningsFrom;
        }
        // ToList finishes the filter before any row is appended, so each incoming deposit is
        // compared only with rows held before this call. A repeat is a row with the same Source,
        // Category, Rate and Amount.
        OpenDeposits.AddRange(other.OpenDeposits.Where(o => o.Source == null || !OpenDeposits.Any(x =>
            x.Source == o.Source && x.Category == o.Category && x.Rate == o.Rate && x.Amount == o.Amount)).ToList());
        // Goods rows are appended without a duplicate check, unlike orders and open deposits.
        Collections.GoodsRows.AddRange(other.Collections.GoodsRows);
    }
    /// <summary>
    /// These flags are OR-merged at the start of Add, so a true value from any part survives the
    /// merge.
    /// </summary>
    [DataMember] public bool OpenServiceNotArchived { get; set; }
    [DataMember] public bool OpenServiceExcluded { get; set; }
    // Start date of the openings snapshot.
    [DataMember] public DateTime? OpeningsFrom { get; set; }
}
