namespace Brimera.Objects
{
    /// <summary>
    /// Constantes des routes entrantes du module d'acces a distance (Plus -> POS, § 12.4). Vivent dans
    /// Brimera.Objects pour que la couche Plus (Brimera.Plus.Postsales.Implem.Providers) construise
    /// ses URLs POS et le hub Plus a qui le POS reconnecte a partir de valeurs communes a l'emetteur
    /// et au recepteur, sans aucun couplage entre les deux couches. Le chemin de la route porte le
    /// discriminant plus-access, distinct des routes Plus Admin dejà acheminées vers le POS par le
    /// même hub Plus (definition du 12.4).
    /// </summary>
    public static class PlusAccessRoutes
    {
        /// <summary>Route HTTP entrante sur un point de service POS (12.4).</summary>
        public const string HubRoute = "api/pos/{0}/plus-access";

        /// <summary>Methode portant la route d'acces sur le hub Plus (12.4) : c'est elle que le POS appelle pour faire parvenir sa reponse et son journal au Plus.</summary>
        public const string HubMethod = "RequestPlusAccess";

        /// <summary>Route HTTP entrante sur le hub Plus pour les requêtes venues du POS (13).</summary>
        public const string PlusRoute = "api/v1/posmachines/access";
    }
}
