/*
 * Data-contract record of one numbered line of a document. It holds product fields, Quantite,
 * Code_tarif/Prix_tarif, Prix_unit_TTC, the remise fields, Montant_TTC, measurement fields, user
 * and till codes, and the service fields. It equals LigneTicket without Code_TVA, Taux_TVA,
 * Prix_unit_HT and Montant_HT. The class stores whatever it is given and does not derive
 * Montant_TTC from Quantite, Prix_unit_TTC or Montant_remise.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class LigneNote
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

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
        public string Code_tarif { get; set; }

        /// <summary>
        /// The nullable decimals here (Prix_tarif, Taux_remise, Quantite_mesure, Taux_service,
        /// Montant_service) can stay null. Quantite, Prix_unit_TTC, Montant_remise and Montant_TTC
        /// fall back to 0 when unset.
        /// </summary>
        [DataMember]
        public decimal? Prix_tarif { get; set; }

        [DataMember]
        public decimal Prix_unit_TTC { get; set; }

        [DataMember]
        public string Code_remise { get; set; }

        [DataMember]
        public decimal? Taux_remise { get; set; }

        [DataMember]
        public decimal Montant_remise { get; set; }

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

        /// <summary>
        /// Taux_service, Mode_calcul_service and Montant_service are independent fields, and none
        /// is derived from another here.
        /// </summary>
        [DataMember]
        public decimal? Taux_service { get; set; }

        [DataMember]
        public string Mode_calcul_service { get; set; }

        [DataMember]
        public decimal? Montant_service { get; set; }
    }
}
