/*
 * Data-contract record of one entry keyed by Numero_document and Numero_reglement. It carries a
 * decimal Taux_TVA, a category, a currency code and a decimal Montant_TTC, plus Numero_facture and
 * Numero_acompte references that may stay null. Jour and GDH are plain strings, so their format is
 * whatever the filler writes; nothing here checks it.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class EncaissementTaux
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public string Numero_reglement { get; set; }

        [DataMember]
        public string Nature_encaissement { get; set; }

        [DataMember]
        public string Code_reglement { get; set; }

        [DataMember]
        public string GDH { get; set; }

        [DataMember]
        public string Jour { get; set; }

        [DataMember]
        public decimal Taux_TVA { get; set; }

        [DataMember]
        public string Categorie { get; set; }

        [DataMember]
        public string Devise { get; set; }

        [DataMember]
        public decimal Montant_TTC { get; set; }

        [DataMember]
        public string Numero_facture { get; set; }

        [DataMember]
        public string Numero_acompte { get; set; }
    }
}
