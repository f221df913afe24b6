/*
 * Data-contract record of one numbered line of a ticket document. It holds product fields,
 * quantity, Code_TVA and Taux_TVA, tarif price, HT and TTC unit prices, the remise fields, HT and
 * TTC amounts, measurement fields, user and till codes, and the service fields. It is LigneNote
 * plus the HT and TVA fields. The class stores values as given and computes none of them.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class LigneTicket
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        /// <summary>
        /// Defaults to 0 when never set, so 0 cannot be told apart from a missing line number.
        /// </summary>
        [DataMember]
        public int Numero_ligne { get; set; }

        [DataMember]
        public string Regroupement_consommation { get; set; }

        [DataMember]
        public string Code_produit { get; set; }

        [DataMember]
        public string Origine_donnees { get; set; }

        [DataMember]
        public string Descriptif_produit { get; set; }

        [DataMember]
        public decimal Quantite { get; set; }

        [DataMember]
        public string Code_TVA { get; set; }

        /// <summary>
        /// This is a double, while every other rate and amount in these types is decimal, including
        /// TotalTicket.Taux_TVA. Combining it with the decimal fields needs an explicit cast either
        /// way.
        /// </summary>
        [DataMember]
        public double Taux_TVA { get; set; }

        [DataMember]
        public string Code_tarif { get; set; }

        [DataMember]
        public decimal? Prix_tarif { get; set; }

        [DataMember]
        public decimal Prix_unit_HT { get; set; }

        [DataMember]
        public decimal Prix_unit_TTC { get; set; }

        [DataMember]
        public string Code_remise { get; set; }

        [DataMember]
        public decimal? Taux_remise { get; set; }

        [DataMember]
        public decimal Montant_remise { get; set; }

        /// <summary>
        /// Montant_HT and Montant_TTC are stored separately; nothing here derives one from the
        /// other or from Taux_TVA.
        /// </summary>
        [DataMember]
        public decimal Montant_HT { get; set; }

        [DataMember]
        public decimal Montant_TTC { get; set; }

        [DataMember]
        public decimal? Quantite_mesure { get; set; }

        [DataMember]
        public string Unite_mesure { get; set; }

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
        public string Code_operateur { get; set; }

        [DataMember]
        public string Code_comptable { get; set; }

        [DataMember]
        public decimal? Taux_service { get; set; }

        [DataMember]
        public string Mode_calcul_service { get; set; }

        [DataMember]
        public decimal? Montant_service { get; set; }
    }
}
