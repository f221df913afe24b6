using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>A sold ticket as the accounting export reads it: its day, numbers, customer and totals.</summary>
    [DataContract]
    public class TicketFact
    {
        /// <summary>Day the sale counts for; DateTime.MinValue when the Z day is to be used.</summary>
        [DataMember] public DateTime ActivityDay { get; set; }
        [DataMember] public DateTime ArchivedDate { get; set; }
        [DataMember] public DateTime ClosedDate { get; set; }
        [DataMember] public string Nature { get; set; }
        [DataMember] public string ReceiptNumber { get; set; }
        [DataMember] public string ReportNumber { get; set; }
        [DataMember] public string BillNumber { get; set; }
        [DataMember] public string BillGroupNumber { get; set; }
        [DataMember] public string LetteringNumber { get; set; }
        [DataMember] public string CustomerLogin { get; set; }
        [DataMember] public string CustomerSiren { get; set; }
        /// <summary>Day of the invoice of a monthly billed ticket.</summary>
        [DataMember] public DateTime? InvoiceDay { get; set; }
        [DataMember] public bool IsPendingMonthlyInvoice { get; set; }
        [DataMember] public decimal TotalDue { get; set; }
        [DataMember] public decimal TotalPaymentReceived { get; set; }
        /// <summary>How the invoice is sent to the customer (e-invoicing channel); null when not set.</summary>
        [DataMember] public int? TransmissionChannel { get; set; }
    }

    /// <summary>Part of an invoice payment on one tax rate and operation category.</summary>
    [DataContract]
    public class InvoicePaymentShare
    {
        [DataMember] public decimal Ttc { get; set; }
        [DataMember] public double TaxRate { get; set; }
        [DataMember] public int? OperationCategory { get; set; }
    }

    /// <summary>A payment received for an invoice, split over the invoice's taxes by its shares.</summary>
    [DataContract]
    public class InvoicePaymentFact
    {
        [DataMember] public DateTime ActivityDay { get; set; }
        [DataMember] public Guid SalesOrderPaymentId { get; set; }
        [DataMember] public string InvoiceNumber { get; set; }
        [DataMember] public string PaymentReceiptNumber { get; set; }
        [DataMember] public string PaymentType { get; set; }
        [DataMember] public string CustomerLogin { get; set; }
        [DataMember] public string CustomerSiren { get; set; }
        [DataMember] public decimal AmountTtc { get; set; }
        [DataMember] public List<InvoicePaymentShare> Shares { get; set; }
    }

    /// <summary>A cash drawer count: the amount the user counted, null when not counted.</summary>
    [DataContract]
    public class CashControlFact
    {
        [DataMember] public string ReportNumber { get; set; }
        [DataMember] public string Type { get; set; }
        [DataMember] public decimal ReportValue { get; set; }
        [DataMember] public decimal? ReportTipValue { get; set; }
        [DataMember] public decimal? ReportExcessValue { get; set; }
        [DataMember] public decimal? UserTipValue { get; set; }
        [DataMember] public decimal? UserExcessValue { get; set; }
        [DataMember] public DateTime? ArchivedDate { get; set; }
        [DataMember] public DateTime? ClosedDate { get; set; }
        [DataMember] public decimal? UserValue { get; set; }
    }

    /// <summary>
    /// Takings declared for a day, operation category and tax rate (fiscal form 103): base and
    /// tax, and whether the day was rectified.
    /// </summary>
    [DataContract]
    public class Revenue103Fact
    {
        [DataMember] public DateTime ActivityDay { get; set; }
        [DataMember] public int OperationCategory { get; set; }
        [DataMember] public decimal TaxRate { get; set; }
        [DataMember] public decimal BaseAmount { get; set; }
        [DataMember] public decimal TaxAmount { get; set; }
        [DataMember] public bool Rectified { get; set; }
    }

    /// <summary>An invoice made from one ticket.</summary>
    [DataContract]
    public class InvoiceFact
    {
        [DataMember] public DateTime CreateDate { get; set; }
        [DataMember] public string BillNumber { get; set; }
        [DataMember] public string ReceiptNumber { get; set; }
        [DataMember] public decimal? TotalDue { get; set; }
    }

    /// <summary>An invoice grouping several tickets of a customer.</summary>
    [DataContract]
    public class GroupInvoiceFact
    {
        [DataMember] public DateTime? ClosedDate { get; set; }
        [DataMember] public string BillGroupNumber { get; set; }
        [DataMember] public string CustomerLogin { get; set; }
        [DataMember] public decimal TotalDue { get; set; }
    }

    /// <summary>The accounting account (auxiliary) of a customer login.</summary>
    [DataContract]
    public class CustomerAccountFact
    {
        [DataMember] public string Login { get; set; }
        [DataMember] public string Account { get; set; }
    }

    /// <summary>An operation on a customer account outside tickets.</summary>
    [DataContract]
    public class AccountOperationFact
    {
        [DataMember] public DateTime OperationDate { get; set; }
        [DataMember] public string DocumentNumber { get; set; }
        [DataMember] public decimal OperationValue { get; set; }
    }

    /// <summary>Part of a payment allocated to a ticket, on one tax rate and operation category.</summary>
    [DataContract]
    public class AllocationFact
    {
        [DataMember] public DateTime ActivityDay { get; set; }
        [DataMember] public string PaymentReceiptNumber { get; set; }
        [DataMember] public string TargetReceiptNumber { get; set; }
        [DataMember] public string PaymentType { get; set; }
        [DataMember] public decimal AmountTtc { get; set; }
        [DataMember] public double TaxRate { get; set; }
        [DataMember] public int? OperationCategory { get; set; }
    }

    /// <summary>Amount of a Z still owed by customers, on one tax rate and operation category.</summary>
    [DataContract]
    public class OutstandingFact
    {
        [DataMember] public DateTime ActivityDay { get; set; }
        [DataMember] public string ReportNumber { get; set; }
        [DataMember] public decimal OutstandingTtc { get; set; }
        [DataMember] public double TaxRate { get; set; }
        [DataMember] public int? OperationCategory { get; set; }
    }

    /// <summary>A lettering: the letter that matches payments (by id) with what they settle, and its date.</summary>
    [DataContract]
    public class LetteringFact
    {
        [DataMember] public string Letter { get; set; }
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public List<Guid> PaymentIds { get; set; }
    }

    /// <summary>A deposit the customer left and that was kept.</summary>
    [DataContract]
    public class DepositKeptFact
    {
        [DataMember] public DateTime ActivityDay { get; set; }
        [DataMember] public string OrderName { get; set; }
        [DataMember] public string CustomerLogin { get; set; }
        [DataMember] public double TaxRate { get; set; }
        [DataMember] public decimal TotalDueTaxExcluding { get; set; }
        [DataMember] public decimal TotalTaxAmount { get; set; }
        [DataMember] public decimal TotalDue { get; set; }
    }

    /// <summary>The cash fund of a Z for a payment type.</summary>
    [DataContract]
    public class CashFundFact
    {
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public string ReportNumber { get; set; }
        [DataMember] public string Type { get; set; }
        [DataMember] public decimal? Value { get; set; }
    }

    /// <summary>A cash book movement of the period.</summary>
    [DataContract]
    public class CashBookMovementFact
    {
    }

    /// <summary>What the server returns for an accounting export period: the lines of each kind and the facts.</summary>
    [DataContract]
    public class ExportLineDataResult
    {
        [DataMember] public DateTime BeginDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public SalesDetailLine[] SalesDetailLines { get; set; }
        [DataMember] public CashInSalesOrderLine[] CashInSalesOrderLines { get; set; }
        [DataMember] public CashInCashControlLine[] CashInCashControlLines { get; set; }
        [DataMember] public CashDrawerInLine[] CashBookInLines { get; set; }
        [DataMember] public CashDrawerOutLine[] CashBookOutLines { get; set; }
        [DataMember] public CashDrawerOutLine[] CashDrawerOutLines { get; set; }
        [DataMember] public AccountingFactsData AccountingFacts { get; set; }
    }

    /// <summary>A fault found while previewing an accounting export.</summary>
    public class AccountingPreviewAnomaly
    {
        public string Code { get; set; }
        /// <summary>"bloquant" when the export cannot be produced as is.</summary>
        public string Severity { get; set; }
        public string Origin { get; set; }
        public string Message { get; set; }
        /// <summary>Index of the entry concerned, when there is one.</summary>
        public int? EntryIndex { get; set; }
        /// <summary>A failed control (blocking or a warning), rather than information.</summary>
        public bool IsAnomaly => Severity != "information";
    }
}
