/*
 * Payment applied to an existing receipt and returned inside ReceiptPaymentTransactionResult. It
 * has the same fields as ReceiptPaymentLine, except that ReceiptId is required and the command
 * string is named TransactionReceiptCmds.
 */
using Brimera.Objects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class ReceiptPaymentTransaction {

        [DataMember]
        public Guid? ReceiptPaymentId { get; set; }

        /// <summary>
        /// Non-nullable, so an unset receipt id is sent as Guid.Empty rather than being missing.
        /// </summary>
        [DataMember]
        public Guid ReceiptId { get; set; }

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

        [DataMember]
        public decimal Value { get; set; }

        /// <summary>
        /// TipValue and Extra are nullable and kept separate from Value, so each amount can be
        /// absent on its own.
        /// </summary>
        [DataMember]
        public decimal? TipValue { get; set; }

        [DataMember]
        public decimal? Extra { get; set; }

        [DataMember]
        public string OperationCode { get; set; }

        [DataMember]
        public string SourceOrigin { get; set; }

        [DataMember]
        public string TransactionReceiptCmds { get; set; }
    }
}
