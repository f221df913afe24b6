/*
 * Read-side view of one receipt: its audit fields, receipt number and three totals, together with
 * its lines and payment lines and two free-text fields for ticket and payment information. Unlike
 * Receipt, it has a non-nullable ReceiptId and leaves out the customer, location, discount and
 * planning fields.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class ReceiptItem {

        /// <summary>
        /// Non-nullable, so an unset id serializes as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid ReceiptId { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public string CreateUserLogin { get; set; }

        [DataMember]
        public string CreateMachineName { get; set; }

        [DataMember]
        public string ClosedUserLogin { get; set; }

        [DataMember]
        public string ClosedMachineName { get; set; }

        [DataMember]
        public DateTime? ClosedDate { get; set; }

        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public decimal? TotalTaxExcluding { get; set; }

        [DataMember]
        public decimal? TotalTaxAmount { get; set; }

        [DataMember]
        public decimal? TotalTaxIncluding { get; set; }

        // Observation sur la sortie du ticket de caisse
        [DataMember]
        public string TicketInfo { get; set; }

        /// <summary>
        /// Free-text payment information, kept apart from the structured ReceiptPaymentLines array.
        /// </summary>
        [DataMember]
        public string PaymentInfo { get; set; }

        [DataMember]
        public ReceiptLine[] ReceiptLines { get; set; }

        [DataMember]
        public ReceiptPaymentLine[] ReceiptPaymentLines { get; set; }
    }
}
