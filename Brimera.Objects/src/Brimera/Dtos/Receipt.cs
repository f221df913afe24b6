/*
 * Header of a sales receipt. It holds identity and business entity, an external order number, a
 * negative-order flag with its reason, and customer and location texts. It also holds creation and
 * closing audit fields, an archive date, monetary totals and a planned date in two forms. It
 * carries no lines; ReceiptDocument pairs it with ReceiptLine and ReceiptPaymentLine arrays. All
 * members are serialized auto-properties without logic.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class Receipt {

        /// <summary>
        /// Nullable, so a receipt can be sent without an identifier. ReceiptLine and
        /// ReceiptPaymentLine point back to a receipt through their own ReceiptId.
        /// </summary>
        [DataMember]
        public Guid? ReceiptId { get; set; }

        [DataMember]
        public string BusinessEntityCode { get; set; }

        [DataMember]
        public string ExternalOrderNumber { get; set; }

        [DataMember]
        public bool IsNegativeOrder { get; set; }

        [DataMember]
        public string NegativeReason { get; set; }

        // Nom de la commande
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? GuestCount { get; set; }

        [DataMember]
        public string CustomerComment { get; set; }

        [DataMember]
        public string CustomerInformation { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }

        // Heure de création
        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public string CreateUserLogin { get; set; }

        [DataMember]
        public string CreateMachineName { get; set; }

        /// <summary>
        /// The three closing fields mirror the creation fields. ClosedDate is nullable where
        /// CreateDate is not, so an unset closing time is null instead of DateTime.MinValue.
        /// </summary>
        [DataMember]
        public string ClosedUserLogin { get; set; }

        [DataMember]
        public string ClosedMachineName { get; set; }

        [DataMember]
        public DateTime? ClosedDate { get; set; }

        // Numéro croissant de vente
        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public DateTime? ArchivedDate { get; set; }

        /// <summary>
        /// Every total is a nullable decimal, so a missing figure can be told apart from zero.
        /// </summary>
        [DataMember]
        public decimal? SubTotal { get; set; }

        [DataMember]
        public decimal? DiscountValue { get; set; }

        [DataMember]
        public decimal? TotalTaxExcluding { get; set; }

        [DataMember]
        public decimal? TotalTaxAmount { get; set; }

        [DataMember]
        public decimal? TotalTaxIncluding { get; set; }

        [DataMember]
        public string SourceOrigin { get; set; }

        [DataMember]
        public string SalesTypeName { get; set; }

        /// <summary>
        /// The planned time is carried twice: as a DateTime and as a DateTimeOffset that also keeps
        /// the UTC offset. They are independent properties, and nothing here keeps them in step.
        /// </summary>
        [DataMember]
        public DateTime? PlanificationDate { get; set; }

        [DataMember]
        public DateTimeOffset? PlanificationDateOffset { get; set; }
    }
}
