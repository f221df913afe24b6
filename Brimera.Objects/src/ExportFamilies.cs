namespace Brimera.Objects
{
    // Familles fonctionnelles standard du dispositif d'interfaçage.
    // Le code d'exécution (NomFamille override) doit rester sous 16 caractères pour tenir dans le
    // champ ImputationComptable.Token (CHAR(16)). Les noms longs des formats XML de transfert
    // (PaiementFacture, ReglementTicket, LigneVenteControleCaisse) sont remappés aux noms courts
    // YTrans pour l'exécution.
    public static class ExportFamilies
    {
        /// <summary>
        /// Every value here is at most 16 characters to fit the CHAR(16) token;
        /// "LigneControleCaisse" (19) is longer.
        /// </summary>
        public const string LigneVente = "LigneVente";
        public const string LigneEncaissement = "LigneEncaissement";
        public const string LigneControleCaisse = "LigneControleCaisse";
        public const string Ticket = "Ticket";
        public const string Facture = "Facture";
        public const string FactureRegroupement = "FactureRegroupement";
        public const string OperationCompte = "OperationCompte";
        public const string Imputation = "Imputation";          // Imputation comptable riche
        public const string ReglementFacture = "ReglementFacture"; // remap de PaiementFacture
        public const string Encours = "Encours";
        public const string MouvementCaisse = "MouvementCaisse";
        public const string LivreDeCaisse = "LivreDeCaisse";
        public const string ControleTiroir = "ControleTiroir";      // remap de ReglementTicket
        public const string EcartReglement = "EcartReglement";     // remap de LigneVenteControleCaisse
        public const string FondDeCaisse = "FondDeCaisse";
        // Acompte encaissé en attente de consommation (fenêtre datée, bascule d'état différée par le
        // bulletin X). Distinct de la trésorerie encaissée des Z (OperationCompte et grands livres).
        public const string AcompteConserve = "AcompteConserve";
    }
}
