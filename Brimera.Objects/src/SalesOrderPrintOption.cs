/*
 * Switches that steer how a sales order print is produced: partial cut, receipt and
 * card-transaction generation, compact and text-item output, separation of transactions and
 * vouchers, and a DuplicataReason text.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderPrintOption
    {
        /// <summary>
        /// The true defaults apply only to objects built with new; DataContractSerializer skips
        /// initializers, so a payload lacking these members yields false.
        /// </summary>
        [DataMemberAttribute()]
        public bool WithPartialCut { get; set; } = true;

        [DataMemberAttribute()]
        public bool GenerateReceipt { get; set; } = true;

        [DataMemberAttribute()]
        public bool GenerateCBTransactions { get; set; } = true;

        [DataMemberAttribute()]
        public bool CompactMode { get; set; }

        [DataMemberAttribute()]
        public bool GenerateInTextItems { get; set; }

        [DataMemberAttribute()]
        public bool SeparateCBTransactions { get; set; }

        [DataMemberAttribute()]
        public bool SeparateProductVouchers { get; set; }

        [DataMemberAttribute()]
        public String DuplicataReason { get; set; }
    }
}
