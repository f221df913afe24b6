/*
 * String constants naming accounting data types; each holds a French display label describing what
 * sales or payment data is grouped by. GetAllDataTypes gathers all ten constants into one array,
 * so a caller can list or validate the known types without naming each constant.
 */
namespace Brimera.Objects
{
    public static class AccountingDataTypes
    {
        public const string Vente_Article = "Vente article";
        public const string Vente_TypePdtTvaJour = "Vente par type produit/tva/jour";
        public const string Vente_TypePdtTvaCategoryJour = "Vente par type produit/tva/catégorie/jour";
        public const string Vente_TypePdtTvaSousCategoryJour = "Vente par type produit/tva/sous-catégorie/jour";
        public const string Vente_TypePdtTvaCompteSousCategoryJour = "Vente par type produit/tva/compte sous-catégorie/jour";
        public const string Vente_CaisseJour = "Vente caisse";
        public const string EncaissementTicket = "Encaissement ticket";
        public const string EncaissementTicket_TypeJour = "Encaissement ticket par type/jour";
        public const string EncaissementDeclare_TypeJour = "Encaissement déclaré par type/jour";
        public const string EncaissementTicket_Jour = "Encaissement ticket jour";

        public static string[] GetAllDataTypes()
        {
            // Builds a fresh array on every call, so a caller may change it without touching the
            // constants. The order is not the declaration order: the four payment entries come
            // first, then the six sales entries.
            return new string[] { EncaissementTicket, EncaissementTicket_TypeJour, EncaissementDeclare_TypeJour, EncaissementTicket_Jour, Vente_Article, Vente_TypePdtTvaJour, Vente_TypePdtTvaCategoryJour, Vente_TypePdtTvaSousCategoryJour, Vente_TypePdtTvaCompteSousCategoryJour, Vente_CaisseJour };
        }
    }
}
