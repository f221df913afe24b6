/*
 * Data-contract record of one total for a document: Total_HT, Code_TVA, a decimal Taux_TVA,
 * Montant_TVA and Total_TTC. No figure is derived from another, so Total_HT plus Montant_TVA
 * equals Total_TTC only if the producer makes it so.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class TotalJustif
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public decimal Total_HT { get; set; }

        [DataMember]
        public string Code_TVA { get; set; }

        [DataMember]
        public decimal Taux_TVA { get; set; }

        [DataMember]
        public decimal Montant_TVA { get; set; }

        [DataMember]
        public decimal Total_TTC { get; set; }
    }
}
