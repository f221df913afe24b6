/*
 * Data-contract record of one reglement line: a label, decimal Montant and Quantite, a GDH string
 * and a vendeur code. It is a reduced ReglementTicket with no type, account, currency or
 * extra-amount fields.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ReglementJustif
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public string Libelle_reglement { get; set; }

        [DataMember]
        public decimal Montant { get; set; }

        [DataMember]
        public decimal Quantite { get; set; }

        [DataMember]
        public string GDH { get; set; }

        [DataMember]
        public string Code_vendeur { get; set; }
    }
}
