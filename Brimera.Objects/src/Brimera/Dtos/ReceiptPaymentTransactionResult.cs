/*
 * Outcome of posting payment transactions to a receipt: a result code and message, the
 * transactions, and three receipt totals.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class ReceiptPaymentTransactionResult {

        [DataMember]
        public int ResultCode { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public ReceiptPaymentTransaction[] PaymentTransactions { get; set; }

        /// <summary>
        /// The total, remaining and paid figures are three separate values, and no code here checks
        /// that paid plus remaining equals the total.
        /// </summary>
        [DataMember]
        public decimal ReceiptTotal { get; set; }

        [DataMember]
        public decimal ReceiptTotalRemaining { get; set; }

        [DataMember]
        public decimal ReceiptTotalPaid { get; set; }
    }

    /// <summary>
    /// Integer constants 0 to 5 for ResultCode. Only 0 (OK) and 2 (BusinessEntityCodeInvalid) match
    /// ReceiptDocumentResultCodes; the other numbers mean different things in each class.
    /// </summary>
    public class ReceiptPaymentTransactionResultCodes {

        public const int OK = 0;
        public const int ReceiptNotFound = 1;
        public const int BusinessEntityCodeInvalid = 2;
        public const int ReceiptClosed = 3;
        public const int UnknownType = 4;
        public const int ReceiptArchived = 5;
    }
}
