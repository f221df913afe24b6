/*
 * Three data-contract total records that differ only in how much they carry. MontantTotalTicket
 * has a line number and both Total_HT and Total_TTC. MontantTotalJustif drops the line number, and
 * MontantTotalNote keeps only Total_TTC. Each one links to its document through Identifiant and
 * Numero_document, and none of them computes its totals.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class MontantTotalTicket
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public int Numero_ligne { get; set; }

        [DataMember]
        public decimal Total_HT { get; set; }

        [DataMember]
        public decimal Total_TTC { get; set; }
    }

    [DataContract]
    public class MontantTotalJustif
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public decimal Total_HT { get; set; }

        [DataMember]
        public decimal Total_TTC { get; set; }
    }

    [DataContract]
    public class MontantTotalNote
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public decimal Total_TTC { get; set; }
    }
}
