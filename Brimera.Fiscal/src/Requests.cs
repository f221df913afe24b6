/*
 * Inputs for each kind of document to sign, plus SignedReceipt, which holds a receipt record and a
 * grand-total record together.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Fiscal
{
    public sealed class DocumentNumbering
    {
        public string Prefix;
        public string FinancialPeriod;
        public string MachineId;
    }

    /// <summary>
    /// Besides the receipt fields, carries GcrLines and PaymentAmounts, whose types match the lines
    /// and paymentAmounts parameters of GcrComputation.Allocate.
    /// </summary>
    public sealed class ReceiptInput
    {
        public string DeviceId;
        public DocumentNumbering Numbering;
        public DateTime ClosedDate;
        public string SalesOrderType;
        /// <summary>
        /// Has the same shape FiscalFormat.TaxInfo takes to build the per-rate part of the data to
        /// sign.
        /// </summary>
        public IList<TaxTotal> TaxTotals;
        public decimal TotalDue;
        public decimal Revenue;
        public decimal TotalDueExcludingTax;
        public string UserLogin;
        public string Payload;
        public string Currency;
        public IList<GcrLine> GcrLines;
        public IList<decimal> PaymentAmounts;
    }

    public sealed class SignedReceipt
    {
        public FiscalRecord Receipt;
        public FiscalRecord GrandTotal;
    }

    /// <summary>
    /// Unlike receipts, bills and proofs, a note has no DocumentNumbering; its SalesOrderNumber is
    /// used as given, just as FiscalFormat.Note writes it.
    /// </summary>
    public sealed class NoteInput
    {
        public string DeviceId;
        public DateTime CreateDate;
        public IList<TaxTotal> TaxTotals;
        public decimal TotalDue;
        public string SalesOrderNumber;
        public string Payload;
    }

    public sealed class BillInput
    {
        public string DeviceId;
        public DocumentNumbering Numbering;
        public DateTime CreateDate;
        public IList<TaxTotal> TaxTotals;
        public decimal TotalDue;
        public string CustomerName;
        public string CustomerPostalCode;
        public string CustomerVatNumber;
        public string Payload;
    }

    /// <summary>
    /// There is no DocumentNumbering here either; the fields match the parameters of
    /// FiscalFormat.Duplicata one for one.
    /// </summary>
    public sealed class DuplicataInput
    {
        public string DeviceId;
        public string DocumentNumber;
        public string DuplicataType;
        public int DuplicataNumber;
        public string UserLogin;
        public DateTime CreateDate;
        public string ReceiptNumber;
        public string Payload;
    }

    public sealed class ProofInput
    {
        public string DeviceId;
        public DocumentNumbering Numbering;
        public decimal SubTotal;
        public DateTime CreateDate;
        public string ReceiptNumber;
        public string Payload;
    }

    public sealed class FinancialOperationInput
    {
        public string DeviceId;
        public IList<TaxTotal> TaxTotals;
        public decimal OperationValue;
        /// <summary>
        /// The caller supplies the running sum, which FiscalFormat.FinancialOperation writes next
        /// to OperationValue.
        /// </summary>
        public decimal InfiniteSum;
        public DateTime OperationDate;
        public string DocumentNumber;
        public string OperationNumber;
        public string Payload;
    }
}
