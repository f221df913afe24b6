namespace Brimera.Objects
{
    /// <summary>
    /// Constantes du relais bilatéral Plus↔POS sur le tunnel du hub (DT_14834 §6.2).
    /// Le relais livre la charge utile opaque d'une requête entrante (appel HTTP logique reçu sur
    /// le tunnel, §6.3) au dispatcheur déjà choisi.
    /// </summary>
    public static class PlusRelayRoutes
    {
        /// <summary>Méthode de relais sur le tunnel : reçoit une requête et renvoie sa réponse.</summary>
        public const string HubMethod = "RelayToPlus";
    }
}
