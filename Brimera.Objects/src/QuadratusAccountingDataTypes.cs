/*
 * Lists the Quadratus accounting data types by their display labels, one constant for each kind of
 * daily sales or payment aggregate.
 */
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    public static class QuadratusAccountingDataTypes
    {
        public const string Vente_TypePdtTvaCategoryJour = "Vente par type produit/tva/catégorie/jour";
        public const string Vente_TypePdtTvaJour = "Vente par type produit/tva/jour";
        public const string EncaissementTicket_TypeJour = "Encaissement ticket par type/jour";
        public const string EncaissementDeclare_TypeJour = "Encaissement déclaré par type/jour";
        public const string EncaissementTicket_Jour = "Encaissement ticket jour";

        /// <summary>
        /// Builds a new five-element array on each call, with the payment types first and the sales
        /// types last, so a caller can change it without affecting anyone else.
        /// </summary>
        public static string[] GetAllDataTypes()
        {
            return [EncaissementTicket_TypeJour, EncaissementDeclare_TypeJour, EncaissementTicket_Jour, Vente_TypePdtTvaJour, Vente_TypePdtTvaCategoryJour];
        }
    }
}
