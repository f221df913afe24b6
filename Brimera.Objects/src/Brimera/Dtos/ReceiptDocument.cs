/*
 * Request payload that bundles one Receipt header with its lines, payment lines, a customer login,
 * nullable send-to-preparation and print flags, and a preparation profile id held as a string.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos {
    [DataContract()]
    public class ReceiptDocument {

        [DataMember]
        public Receipt Receipt { get; set; }

        [DataMember]
        public ReceiptLine[] ReceiptLines { get; set; }

        [DataMember]
        public ReceiptPaymentLine[] ReceiptPaymentLines { get; set; }

        [DataMember]
        public string CustomerLogin { get; set; }

        [DataMember]
        public bool? SendToPreparation { get; set; }

        [DataMember]
        public bool? PrintReceipt { get; set; }

        [DataMember]
        public string PreparationProfilId { get; set; }
    }
}
