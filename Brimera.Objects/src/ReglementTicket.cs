/*
 * Data-contract record of one reglement line of a ticket document. It holds type, account and
 * code, label, amount and quantity, optional currency fields, operation and user codes, and two
 * optional extra amounts. Values are stored as given.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ReglementTicket
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public string Type_reglement { get; set; }

        [DataMember]
        public string Numero_compte { get; set; }

        [DataMember]
        public string Code_reglement { get; set; }

        [DataMember]
        public string Libelle_reglement { get; set; }

        [DataMember]
        public decimal Montant { get; set; }

        [DataMember]
        public decimal Quantite { get; set; }

        [DataMember]
        public string Code_devise { get; set; }

        /// <summary>
        /// Taux_devise and Montant_devise are nullable, so a line without them stays null rather
        /// than 0. Nothing here computes Montant_devise from Montant and Taux_devise.
        /// </summary>
        [DataMember]
        public decimal? Taux_devise { get; set; }

        [DataMember]
        public string Libelle_devise { get; set; }

        [DataMember]
        public decimal? Montant_devise { get; set; }

        [DataMember]
        public string Type_operation { get; set; }

        [DataMember]
        public string Code_utilisateur { get; set; }

        [DataMember]
        public string GDH { get; set; }

        [DataMember]
        public string Code_centre_profit { get; set; }

        [DataMember]
        public string Code_caisse { get; set; }

        [DataMember]
        public string Code_vendeur { get; set; }

        [DataMember]
        public string Code_operation { get; set; }

        /// <summary>
        /// MontantPourboire and MontantExcedent are nullable and separate from Montant. This class
        /// does not decide whether Montant includes them.
        /// </summary>
        [DataMember]
        public decimal? MontantPourboire { get; set; }

        [DataMember]
        public decimal? MontantExcedent { get; set; }
    }
}
