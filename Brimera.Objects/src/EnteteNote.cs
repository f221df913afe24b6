/*
 * Data-contract header record that also implements IEnteteNote, so it can be handled through that
 * interface and still be serialized as the concrete class. Every field is a string, counts
 * included. It carries all of EnteteJustif's fields plus Nombre_client, Statut_ticket and Contenu.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class EnteteNote : IEnteteNote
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

        /// <summary>
        /// Like Nombre_impression and Nombre_ligne, this count is held as text. Parse it before any
        /// numeric comparison, because as strings "10" sorts before "9".
        /// </summary>
        [DataMember]
        public string Nombre_client { get; set; }

        [DataMember]
        public string GDH { get; set; }

        [DataMember]
        public string Type_operation { get; set; }

        [DataMember]
        public string Type_document { get; set; }

        [DataMember]
        public string Nombre_ligne { get; set; }

        /// <summary>
        /// A free string; no set of allowed values is enforced here.
        /// </summary>
        [DataMember]
        public string Statut_ticket { get; set; }

        [DataMember]
        public string Signature { get; set; }
        [DataMember]
        public string Report_signature { get; set; }
        /// <summary>
        /// EnteteJustif has no matching field, so a copy of this header into that type has nowhere
        /// to put Contenu.
        /// </summary>
        [DataMember]
        public string Contenu { get; set; }
    }
}
