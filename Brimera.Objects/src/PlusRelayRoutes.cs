namespace Brimera.Objects
{
    /// <summary>
    /// Constantes du relais bilatéral Plus↔POS sur le tunnel du hub.
    /// Le relais livre la charge utile opaque d'une requête entrante (appel HTTP logique reçu sur
    /// le tunnel) au dispatcheur déjà choisi.
    /// </summary>
    public static class PlusRelayRoutes
    {
        /// <summary>Méthode de relais sur le tunnel : reçoit une requête et renvoie sa réponse.</summary>
        public const string HubMethod = "RelayToPlus";
    }
}
