/*
 * Data-contract record that ties a document and line number to an account number and a set of
 * decimal figures: a balance, point totals, and part, administration and point splits. Every
 * figure is a non-nullable decimal, so an unset one serializes as 0 and cannot be told apart from
 * a real zero. The class does not check that the parts add up to Montant_TTC.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CompteClientTicket
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public int Numero_ligne { get; set; }

        [DataMember]
        public decimal Montant_TTC { get; set; }

        [DataMember]
        public string Numero_compte { get; set; }

        [DataMember]
        public decimal Solde_compte { get; set; }

        [DataMember]
        public decimal Cumul_point_fidelite { get; set; }

        [DataMember]
        public decimal Solde_point_fidelite { get; set; }

        [DataMember]
        public decimal Part_subvention { get; set; }

        [DataMember]
        public decimal Part_patronal { get; set; }

        [DataMember]
        public decimal Part_salariale { get; set; }

        [DataMember]
        public decimal Administration_patronal { get; set; }

        [DataMember]
        public decimal Administration_salariale { get; set; }

        [DataMember]
        public decimal Point_patronal { get; set; }

        [DataMember]
        public decimal Point_salariale { get; set; }
    }
}
