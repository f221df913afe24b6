/*
 * Outcome of a receipt-document operation: the resulting document, an integer result code and a
 * message.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class ReceiptDocumentResult {

        [DataMember]
        public ReceiptDocument ReceiptDocument { get; set; }

        /// <summary>
        /// Holds one of the ReceiptDocumentResultCodes values, where 0 (OK) is success.
        /// </summary>
        [DataMember]
        public int ResultCode { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// Plain integer constants 0 to 10 rather than an enum. ResultCode therefore serializes as a
    /// number, and a value outside the list still deserializes.
    /// </summary>
    public class ReceiptDocumentResultCodes {

        public const int OK = 0;
        public const int DataRequired = 1;
        public const int BusinessEntityCodeInvalid = 2;
        public const int UnknownCustomerLogin = 3;
        public const int UnknownProduct = 4;
        public const int UnknownSalesOrder = 5;
        public const int ClosedSalesOrder = 6;
        public const int UnknownPaymentType = 7;
        public const int SalesOrderNotBalanced = 8;
        public const int NegativeSalesOrderFailed = 9;
        public const int InsufficientProductStock = 10;
    }
}
