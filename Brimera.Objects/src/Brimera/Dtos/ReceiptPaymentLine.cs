/*
 * One payment recorded against a receipt: type, amount with optional tip and extra, operation
 * code, source origin, a free-form TransactionCmds string, audit fields and the business entity
 * code. ReceiptPaymentTransaction has the same fields, but with a non-nullable ReceiptId and
 * TransactionReceiptCmds in place of TransactionCmds.
 */
using Brimera.Objects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class ReceiptPaymentLine {

        [DataMember]
        public Guid? ReceiptPaymentId { get; set; }

        /// <summary>
        /// Nullable, so a payment line can be sent before it is linked to a receipt.
        /// </summary>
        [DataMember]
        public Guid? ReceiptId { get; set; }

        [DataMember]
        public string BusinessEntityCode { get; set; }

        [DataMember]
        public string CreateUserLogin { get; set; }

        [DataMember]
        public string CreateMachineName { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public string PaymentType { get; set; }

        /// <summary>
        /// Value is a non-nullable decimal. TipValue and Extra are separate nullable amounts, and
        /// nothing here adds them together.
        /// </summary>
        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public string OperationCode { get; set; }

        [DataMember]
        public string SourceOrigin { get; set; }

        [DataMember]
        public decimal? TipValue { get; set; }

        [DataMember]
        public decimal? Extra { get; set; }

        [DataMember]
        public string TransactionCmds { get; set; }
    }
}
