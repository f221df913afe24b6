/*
 * Serializable grand-total record for a period, identified by a period number. It carries content
 * text, running and perpetual decimal totals, signatures, an index, a start and end date range,
 * and flush and archive status. Every property is a DataMember of a DataContract, so all of them
 * go through DataContractSerializer, and renaming one changes the serialized form. It holds no
 * logic, and callers set every value.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GrandTotalService
    {
        [DataMember]
        public string Contenu
        {
            get;
            set;
        }

        [DataMember]
        public string Numero_periode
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

        /// <summary>
        /// The totals are decimal, so sums keep exact base-10 amounts with no binary floating-point
        /// rounding.
        /// </summary>
        [DataMember]
        public decimal CumulGrandTotal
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
        public decimal CumulGrandTotalPerpetuel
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
        [DataMember]
        public DateTime? FlushedDate { get; set; }
        [DataMember]
        public bool IsArchived { get; set; }
        [DataMember]
        public DateTime? FirstArchivedDate { get; set; }
    }
}
