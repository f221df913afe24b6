/*
 * Serializable grand-total record keyed by a document number rather than a period number. Its
 * other members match the period record above: content, totals, signatures, index, date range, and
 * flush and archive status. DataContractSerializer orders members without an explicit Order
 * alphabetically, so the swapped order of the two perpetual totals does not change the serialized
 * form.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GrandTotalTicket
    {
        [DataMember]
        public string Contenu
        {
            get;
            set;
        }

        [DataMember]
        public string Numero_document
        {
            get;
            set;
        }

        [DataMember]
        public string GDH
        {
            get;
            set;
        }

        [DataMember]
        public decimal CumulGrandTotal
        {
            get;
            set;
        }

        [DataMember]
        public decimal CumulGrandTotalPerpetuel
        {
            get;
            set;
        }

        [DataMember]
        public decimal CumulGrandTotalPerpetuelAbs
        {
            get;
            set;
        }

        [DataMember]
        public string Report_signature
        {
            get;
            set;
        }
        [DataMember]
        public string Signature
        {
            get;
            set;
        }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public DateTime Date_debut
        {
            get;
            set;
        }

        [DataMember]
        public DateTime Date_fin
        {
            get;
            set;
        }


        [DataMember]
        public bool IsFlushed { get; set; }
        /// <summary>
        /// Both dates are nullable, so a ticket that is not flushed or archived can carry no date.
        /// The bool flags are separate members, and this class does not keep each flag in step with
        /// its date.
        /// </summary>
        [DataMember]
        public DateTime? FlushedDate { get; set; }
        [DataMember]
        public bool IsArchived { get; set; }
        [DataMember]
        public DateTime? FirstArchivedDate { get; set; }
    }
}
