/*
 * Data-contract input describing one payment to apply to a sales order: type, amount, drawer and
 * operation codes, receipt commands, barcode, optional tip and excess amounts each with an origin
 * Guid, and two flags.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderPaymentTransaction
    {
        
        [DataMemberAttribute()]
        public Guid SalesOrderId { get; set; }

        [DataMemberAttribute()]
        public string PaymentType { get; set; }

        [DataMemberAttribute()]
        public decimal Value { get; set; }

        [DataMemberAttribute()]
        public string AdditionalInfo { get; set; }

        [DataMemberAttribute()]
        public string CashDrawerCode { get; set; }

        [DataMemberAttribute()]
        public string OperationCode { get; set; }

        [DataMemberAttribute()]
        public string SourceOrigin { get; set; }

        [DataMemberAttribute()]
        public string TransactionReceiptCmds { get; set; }

        [DataMemberAttribute()]
        public string BarCode { get; set; }

        [DataMemberAttribute()]
        public Guid? TipOriginId { get; set; }

        [DataMemberAttribute()]
        public decimal? TipValue { get; set; }

        [DataMemberAttribute()]
        public decimal? ExcessAmountValue { get; set; }

        [DataMemberAttribute()]
        public Guid? ExcessAmountOriginId { get; set; }

        /// <summary>
        /// The explicit false initializers match the bool default; DataContractSerializer skips
        /// initializers on deserialization, and a missing member stays false either way.
        /// </summary>
        [DataMemberAttribute()]
        public bool IsManualValidationForCreditCard { get; set; } = false;

        [DataMemberAttribute()]
        public bool IsCashAutomateTransaction { get; set; } = false;
    }
}
