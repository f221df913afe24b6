/*
 * Data-contract record of mostly string fields plus one decimal amount, with a static helper that
 * derives a one-letter flag from Numero_TVA. Only the [DataMember] properties are serialized; the
 * two constants and the helper belong to the class and are not. GetSocieteValue only reads the
 * instance, so Societe stays unset unless a caller assigns the result.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ComplementFactureTicket
    {
        /// <summary>
        /// A const is not a data member, so neither constant is ever serialized, and nothing in
        /// this class reads either one.
        /// </summary>
        public const string TransmissionElectronique = "FACTURE_ELECTRONIQUE";

        public const string TransmissionPapier = "PAPIER";


        /// <summary>
        /// Returns "O" when Numero_TVA has at least one non-whitespace character and "N" otherwise.
        /// For example, null, "" and "   " all give "N", while "X1" gives "O". item must not be
        /// null, because its property is read without a check.
        /// </summary>
        public static string GetSocieteValue(ComplementFactureTicket item )
        {
            if (!string.IsNullOrWhiteSpace( item.Numero_TVA ))
            {
                return "O";
            }

            return "N";
        }


        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Nom_client { get; set; }

        [DataMember]
        public string Nom_contact { get; set; }

        [DataMember]
        public string Adresse { get; set; }

        [DataMember]
        public string Code_postal { get; set; }

        [DataMember]
        public string Ville { get; set; }

        [DataMember]
        public string Pays { get; set; }

        [DataMember]
        public string Siret { get; set; }

        [DataMember]
        public string Code_NAF { get; set; }

        [DataMember]
        public string Numero_TVA { get; set; }

        [DataMember]
        public string Numero_facture { get; set; }

        [DataMember]
        public string Report_signature { get; set; }

        [DataMember]
        public string Signature { get; set; }

        [DataMember]
        public string Contenu { get; set; }

        [DataMember]
        public decimal Montant_TTC { get; set; }

        [DataMember]
        public string Numero_ticket { get; set; }

        [DataMember]
        public string Date_emission { get; set; }

        [DataMember]
        public string SIREN_client { get; set; }

        [DataMember]
        public string Modalite_transmission { get; set; }

        [DataMember]
        public string Nature_operation { get; set; }

        [DataMember]
        public string Type_document { get; set; }

        [DataMember]
        public string Numero_commande { get; set; }

        [DataMember]
        public string Ventilation { get; set; }

        [DataMember]
        public string GDH { get; set; }

        /// <summary>
        /// This method leaves Societe alone, so it stays null until a caller assigns it, for
        /// instance from GetSocieteValue's result.
        /// </summary>
        [DataMember]
        public string Societe { get; set; }

    }
}
