/*
 * Data-contract record of one line of a document: a product description, quantity, unit price and
 * line amount. It has no line number, so the record itself does not carry the order of lines.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class LigneJustif
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public string Descriptif_produit { get; set; }

        [DataMember]
        public decimal Quantite { get; set; }

        [DataMember]
        public decimal Prix_unit_TTC { get; set; }

        [DataMember]
        public decimal Montant_TTC { get; set; }
    }
}
