/*
 * Data-contract header record in which every field is a string. It holds document and ticket
 * numbers, Version_logiciel, Societe with its address and registration codes, vendeur and
 * operateur codes and names, Code_caisse, GDH, operation and document types, a line count, and the
 * Signature/Report_signature pair. It matches EnteteNote without Nombre_client, Statut_ticket and
 * Contenu, and unlike EnteteNote it implements no interface.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class EnteteJustif
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public string Numero_ticket { get; set; }

        [DataMember]
        public string Version_logiciel { get; set; }

        [DataMember]
        public string Societe { get; set; }

        [DataMember]
        public string Nombre_impression { get; set; }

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
        public string Code_vendeur { get; set; }

        [DataMember]
        public string Nom_vendeur { get; set; }

        [DataMember]
        public string Code_operateur { get; set; }

        [DataMember]
        public string Nom_operateur { get; set; }

        [DataMember]
        public string Code_caisse { get; set; }

        [DataMember]
        public string Regroupement_consommation { get; set; }

        [DataMember]
        public string GDH { get; set; }

        [DataMember]
        public string Type_operation { get; set; }

        [DataMember]
        public string Type_document { get; set; }

        /// <summary>
        /// Held as text, so "3" and "03" compare as different values. Nothing here ties it to any
        /// list of lines.
        /// </summary>
        [DataMember]
        public string Nombre_ligne { get; set; }

        /// <summary>
        /// Both signature fields are opaque strings; this type neither computes nor checks them.
        /// </summary>
        [DataMember]
        public string Signature { get; set; }
        [DataMember]
        public string Report_signature { get; set; }
    }
}
